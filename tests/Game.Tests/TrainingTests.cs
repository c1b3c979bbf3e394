// J26, J29: the training shell (start panel, countdown from GameDuration, success with record and hearts, time out, pause) and P013's delivery.
using System;
using System.Reflection;
using UnityEngine;
using Xunit;

// What the scenes' UI prefabs and named objects would give them (Resources.Load gives blank placeholders here), and the engine's part.
static class TrainingRig
{
    const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    // Water reaching these objects for a time: each frame Unity sends OnParticleCollision to the gun's object and to the object hit.
    public static void Water(Component gun, float seconds, params GameObject[] hit)
    {
        float end = Time.time + seconds;
        while (Time.time < end - 1e-4f)
        {
            foreach (GameObject go in hit)
            {
                gun.gameObject.SendMessage("OnParticleCollision", go, SendMessageOptions.DontRequireReceiver);
                go.SendMessage("OnParticleCollision", gun.gameObject, SendMessageOptions.DontRequireReceiver);
            }
            EngineLoop.RunFrame(SceneTest.Frame);
        }
    }

    public static T Gun<T>(string name) where T : Component
    {
        GameObject go = new GameObject(name);
        go.AddComponent<ParticleSystem>();
        return go.GetComponent<T>() ?? go.AddComponent<T>();
    }

    // The UI Root's top anchor, the event mask and the Heart prefab, so the scene can end.
    public static HeartPanel Finishable(PBase scene, int hearts)
    {
        PBase.IsLoading = false;
        Singleton<GameManager>.Instance.CurrentMissionId = string.Empty;
        Singleton<UserData>.Instance.SetValue("HeartCount", hearts);
        SceneTest.Make("UI Root/Screen_Top").AddComponent<UIAnchor>();
        SceneTest.Call(scene, "AutoInitTopAnchor");
        SceneTest.Call(scene, "AutoInitEventMask");
        GameObject heart = SceneTest.Make("UI Root/Screen_Top/HeartPanel");
        HeartPanel panel = heart.AddComponent<HeartPanel>();
        panel.Widget = heart.AddComponent<UIWidget>();
        panel.Label = SceneTest.Make("UI Root/Screen_Top/HeartPanel/Label").AddComponent<UILabel>();
        SceneTest.Set(scene, "mHeartPanel", panel);
        return panel;
    }

    // A popup prefab: its "content" and "mask" children and the Inspector's fields, then awake (it hides itself).
    public static T Popup<T>(string name, Action<T> fields) where T : PopupBoxBase
    {
        GameObject go = SceneTest.Make("UI Root/Screen_Center/" + name);
        go.SetActive(false);
        SceneTest.Child(go, "content");
        SceneTest.Child(go, "mask").AddComponent<UISprite>();
        SceneTest.Child(go, "Character");
        T panel = go.AddComponent<T>();
        fields(panel);
        go.SetActive(true);
        return panel;
    }

    static UIButton Button(Component panel, string name)
    {
        GameObject go = SceneTest.Child(panel.gameObject, name);
        go.AddComponent<UISprite>();
        return go.AddComponent<UIButton>();
    }

    static JumpyNumber Number(Component panel, string name) { return SceneTest.Child(panel.gameObject, name).AddComponent<JumpyNumber>(); }

    // The panels PTraining's SuperAwake makes from prefabs, hooked up as it hooks them.
    public static CountDownPanel Training(PTraining scene, string page)
    {
        Finishable(scene, 0);
        CountDownPanel countDown = SceneTest.Make("UI Root/Screen_TopLeft/CountDownPanel").AddComponent<CountDownPanel>();
        countDown.Label = countDown.gameObject.AddComponent<UILabel>();
        countDown.OnTimeOver += () => scene.gameObject.SendMessage("OnTimeOver", SendMessageOptions.RequireReceiver);
        countDown.Duration = (int)SceneTest.Call(scene, "OnNotifyGetTrainingDuration");
        SceneTest.Set(scene, "mCountDownPanel", countDown);
        SceneTest.Set(scene, "mPauseButton", SceneTest.Make("UI Root/Screen_TopRight/PauseButton").AddComponent<PauseButton>());
        SceneTest.Set(scene, "mPausePanel", Popup<PausePanel>("PausePanel", p =>
        {
            p.BtnContinue = Button(p, "Continue"); p.BtnReplay = Button(p, "Replay"); p.BtnExit = Button(p, "Exit");
            p.BtnSound = Button(p, "Sound"); p.BtnCamera = Button(p, "Camera");
        }));
        SceneTest.Set(scene, "mSuccessPanel", Popup<SuccessPanel>("SuccessPanel", p =>
        {
            p.BestTime = Number(p, "Best"); p.DoneTime = Number(p, "Done"); p.BtnOk = Button(p, "Ok");
            p.NewRecord = SceneTest.Child(p.gameObject, "NewRecord").AddComponent<UISprite>();
        }));
        SceneTest.Set(scene, "mFailurePanel", Popup<FailurePanel>("FailurePanel", p =>
        {
            p.BestTime = Number(p, "Best"); p.DoneTime = Number(p, "Done"); p.BtnOk = Button(p, "Ok"); p.BtnReplay = Button(p, "Replay");
        }));
        GameTargetPanel targets = SceneTest.Make("UI Root/Screen_Top/GameTargetPanel").AddComponent<GameTargetPanel>();
        SceneTest.Child(targets.gameObject, "background").AddComponent<UISprite>();
        targets.Refresh(6, "MissionIcon_" + page);
        SceneTest.Set(scene, "mGameTargetPanel", targets);
        return countDown;
    }

    public static UISprite LastIcon(GameTargetPanel targets) { return SceneTest.Get<System.Collections.Generic.List<UISprite>>(targets, "mTargets")[5]; }
}

public class TrainingTests : SceneTest
{
    static string Saved(string key) { return PlayerPrefs.GetString(key, "none"); }

    // The start panel prefab and its Spine animation: InitGame shows it first.
    static GameStartPanel StartPanel(PTraining scene)
    {
        GameStartPanel start = TrainingRig.Popup<GameStartPanel>("GameStartPanel", p => p.SkelAnimation = Child(p.gameObject, "anim").AddComponent<SkeletonAnimation>());
        Set(scene, "mGameStartPanel", start);
        return start;
    }

    [Theory]
    [InlineData("9999", 3, "10")]   // no record yet: the reward and one heart more, and this time becomes the record
    [InlineData("5", 2, "5")]       // a better record stays
    public void TheStartPanelStartsTheCountdownAndFinishingShowsSuccessWithRecordAndHearts(string record, int hearts, string saved)
    {
        if (record != "9999") Singleton<UserData>.Instance.SetValue("P013_Record", record);
        P013Scene scene = new GameObject("P013").AddComponent<P013Scene>();
        CountDownPanel countDown = TrainingRig.Training(scene, "P013");
        bool go = false;
        GameStartPanel start = StartPanel(scene);
        start.OnGo += () => scene.gameObject.SendMessage("OnGameStart", SendMessageOptions.RequireReceiver);
        start.OnGo += () => go = true;

        Run(2f);   // the scene starts: the panel shows and its Spine animation plays (1 s at 0.6 speed)
        Assert.True(start.gameObject.activeSelf);
        Assert.False(go);
        Assert.True(RunUntil(() => go, 2f), "the animation completed, the panel hid and raised OnGo");
        Assert.False(start.gameObject.activeSelf);
        Assert.Equal("80", countDown.Label.text);   // P013's GameDuration

        Run(10.6f);   // it slides in (0.6 s), then counts once a second
        Assert.Equal("70", countDown.Label.text);
        for (int i = 0; i < 6; i++) Call(scene, "CompleteGameTarget");   // one per delivery: the last completes the game
        Assert.Equal(hearts, HeartPanel.GetHeartCount());
        Run(0.5f);
        Assert.Equal(saved, Saved("P013_Record"));
        Assert.True(Get<SuccessPanel>(scene, "mSuccessPanel").gameObject.activeSelf);
        Assert.Equal(10, Get<SuccessPanel>(scene, "mSuccessPanel").UseTime);
        Run(2f);
        Assert.Equal("70", countDown.Label.text);   // the clock stopped
    }

    [Fact]
    public void TimeOutShowsFailureWithTheUsedTimeAndTheRecordAndSavesNothing()
    {
        Singleton<UserData>.Instance.SetValue("P011_Record", 42);
        P011Scene scene = new GameObject("P011").AddComponent<P011Scene>();
        CountDownPanel countDown = TrainingRig.Training(scene, "P011");
        Run(Frame);
        countDown.Show();   // OnGameStart's first step

        Run(50.5f);   // P011's 50 s
        Assert.Equal("1", countDown.Label.text);
        Run(0.2f);
        Assert.Equal("0", countDown.Label.text);
        FailurePanel failure = Get<FailurePanel>(scene, "mFailurePanel");
        Assert.True(failure.gameObject.activeSelf);
        Assert.Equal(50, failure.UseTime);
        Assert.Equal(42, failure.RecordTime);
        Assert.Equal("42", Saved("P011_Record"));
        Assert.Equal(0, HeartPanel.GetHeartCount());
    }

    [Fact]
    public void PauseStopsTheClockAndContinueRestartsIt()
    {
        P012Scene scene = new GameObject("P012").AddComponent<P012Scene>();
        CountDownPanel countDown = TrainingRig.Training(scene, "P012");
        Run(Frame);
        countDown.Show();
        Run(3.6f);
        Assert.Equal("57", countDown.Label.text);   // P012's 60 s

        Call(scene, "OnClickPause");
        Run(5f);
        Assert.True(Get<PausePanel>(scene, "mPausePanel").gameObject.activeSelf);
        Assert.Equal("57", countDown.Label.text);

        Call(scene, "OnClickContinue");
        Run(3f);
        Assert.False(Get<PausePanel>(scene, "mPausePanel").gameObject.activeSelf);
        Assert.Equal("54", countDown.Label.text);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void P011ContinueSpraysTheWaterGunAgainOnlyWhileItsControlIsHeld(bool held)
    {
        P011Scene scene = new GameObject("P011").AddComponent<P011Scene>();
        TrainingRig.Training(scene, "P011");
        GameObject control = Make("GunControlObj"), camera = Make("Main Camera");
        control.AddComponent<BoxCollider>();
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        Make("fireGun_head");
        Run(Frame);
        Call(scene, "InitWaterGun");
        ParticleSystem water = Get<ParticleSystem>(scene, "mWaterGunEffect");
        UICamera.currentTouchID = 0;
        UICamera.currentTouch = UICamera.GetTouch(0);
        if (held) control.SendMessage("OnPress", true, SendMessageOptions.RequireReceiver);

        Call(scene, "OnClickPause");
        Assert.False(water.isPlaying);
        Call(scene, "OnClickContinue");
        Run(1f);
        Assert.Equal(held, water.isPlaying);
    }

    // The goods the scene put on a point, moved.
    static RigidbodyDrag Goods(int point, Vector3 at)
    {
        Transform goods = Make("Points/Point00" + point).transform.GetChild(0);
        goods.position = at;
        return goods.GetComponent<RigidbodyDrag>();
    }

    [Fact]
    public void P013BringingTheCustomerTheWantedItemWithinTwoMetresCountsATarget()
    {
        foreach (string name in new[] { "Placed001", "Placed002", "Placed003", "RecoverPos" }) Make(name);
        for (int i = 1; i <= 4; i++) Make("Points/Point00" + i);
        Make("Main Camera").AddComponent<Camera>().transform.position = new Vector3(0, 0, -10);   // goods that leave its view are brought back
        P013Scene scene = new GameObject("P013").AddComponent<P013Scene>();
        TrainingRig.Training(scene, "P013");
        StartPanel(scene);
        Run(Frame);   // InitGame puts goods on the points and makes them draggable
        P013Character customer = Make("CharacterPoint/Customer").AddComponent<P013Character>();   // it waits 4 m back
        customer.State = P013Character.CharacterState.WaitGoods;   // as its walk in ends, with its GoodsHint bubble
        GameObject hint = Make("GoodsHint");
        hint.AddComponent<UIPanel>();
        Set(customer, "mHintInfo", hint);
        Set(scene, "mCharacter", customer);
        UISprite icon = TrainingRig.LastIcon(Get<GameTargetPanel>(scene, "mGameTargetPanel"));

        Vector3 near = customer.transform.position + Vector3.up + new Vector3(1.5f, 0, 0);
        RigidbodyDrag wrong = Goods(1, near), far = Goods(2, near + new Vector3(1, 0, 0));
        customer.NeedGoods = far.name;
        scene.gameObject.SendMessage("OnJointMoving", wrong, SendMessageOptions.RequireReceiver);   // what the dragged item reports
        scene.gameObject.SendMessage("OnJointMoving", far, SendMessageOptions.RequireReceiver);
        Run(0.7f);
        Assert.Equal(P013Character.CharacterState.WaitGoods, customer.State);
        Assert.Equal(1f, icon.alpha);

        far.transform.position = near;
        scene.gameObject.SendMessage("OnJointMoving", far, SendMessageOptions.RequireReceiver);
        Assert.Equal(P013Character.CharacterState.Leaving, customer.State);
        Run(0.7f);
        Assert.Equal(0f, icon.alpha);   // the last target icon fades out
        Run(0.5f);
        Assert.True(far == null, "the customer took the item");
    }
}
