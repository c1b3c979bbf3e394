// J06 (town driving: gears, StopCar), J07 (cockpit view and its lock), J08 (the launch gate), J09 (emergency countdown,
// dialog, radar), J10 (give-up panel and message box); Town builds the objects the Main scene and its prefabs hold.
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;
using static Town;

static class Town
{
    static readonly string[] CarParts = { "CameraPos", "horn", "but_wash", "but_alar", "steering", "steerhitpanel",
        "turnLight_L", "turnLight_R", "FrontLeftWheel", "FrontRightWheel", "BackLeftWheel", "BackRightWheel",
        "FrontLeftWheelCollider", "FrontRightWheelCollider", "BackleftWheelCollider", "BackRightWheelCollider" };

    /// <summary>
    /// Adds a component of type T to a new child object with the given name, so an Inspector field
    /// can point at a child found by that name.
    /// </summary>
    public static T Child<T>(GameObject parent, string name) where T : Component { return SceneTest.Child(parent, name).AddComponent<T>(); }

    // A prefab's copy: its script gets the Inspector's fields before it wakes.
    public static T Prefab<T>(GameObject parent, string name, Action<T, GameObject> fill) where T : MonoBehaviour
    {
        // The object is made at the root and switched off before the script is added. Its Awake
        // then waits until SetActive(true), after fill has set the fields and the object has been
        // moved under its parent.
        GameObject go = SceneTest.Child(null, name);
        go.SetActive(false);
        T script = go.AddComponent<T>();
        fill(script, go);
        if (parent != null) go.transform.parent = parent.transform;
        go.SetActive(true);
        return script;
    }

    // "UI Root" with its camera and the anchors the town uses, "Art" holding the main camera, and the truck "PlayerCar".
    public static PlayerCar Car(Vector3 at)
    {
        // The anchor names are the paths that Scene and Radar later look up with GameObject.Find,
        // so Car must run before either of them. Screen_BottomLeft is not made here; Scene adds it
        // for the dialog box.
        GameObject ui = Child<UIRoot>(null, "UI Root").gameObject;
        foreach (string anchor in new[] { "Screen_Center", "Screen_BottomRight", "Screen_Left", "Screen_Top" }) Child<UIAnchor>(ui, anchor);
        Child<Camera>(ui, "Camera").gameObject.AddComponent<UICamera>();
        // The tag lets Camera.main return this camera, which the tests use to check where the view
        // went.
        Child<Camera>(SceneTest.Child(null, "Art"), "Main Camera").gameObject.tag = "MainCamera";
        GameObject car = SceneTest.Child(null, "PlayerCar");
        car.transform.position = at;
        car.AddComponent<Rigidbody>();
        car.AddComponent<BoxCollider>().size = new Vector3(2, 2, 4);
        // The parts get components by name. Names ending in "Collider" get a WheelCollider. The
        // two turn lights get a renderer with a material. The four wheel meshes and CameraPos stay
        // empty, and every other part (horn, buttons, steering) gets a BoxCollider.
        foreach (string part in CarParts)
        {
            GameObject go = SceneTest.Child(car, part);
            if (part.EndsWith("Collider")) go.AddComponent<WheelCollider>();
            else if (part.StartsWith("turnLight")) go.AddComponent<MeshRenderer>().material = new Material(Shader.Find("Diffuse"));
            else if (!part.EndsWith("Wheel") && part != "CameraPos") go.AddComponent<BoxCollider>();
        }
        // PlayerCar is added last because the car object is active, so its Awake runs at once and
        // must find all these children.
        return car.AddComponent<PlayerCar>();
    }

    /// <summary>
    /// The children (such as "Character" and "CameraSign") are made before the script is added, so
    /// its Awake can find them. A mission must exist before Scene runs, since InitMissions is one
    /// of its steps.
    /// </summary>
    public static T Mission<T>(string name, Vector3 at, params string[] children) where T : Mission
    {
        GameObject go = SceneTest.Child(null, name);
        go.transform.position = at;
        foreach (string child in children) SceneTest.Child(go, child);
        return go.AddComponent<T>();
    }

    // "PBase" with MainScene as far as it goes without prefabs: its Awake stops at the PopupMenu prefab and its
    // InitGame at the GameEnter prefab, so the script stays off; the test hands it what the GameEnter, Heart,
    // Gearbox, ControlLayer and DialogBox prefabs hold and runs InitGame's other steps by name, in its order.
    public static MainScene Scene()
    {
        // This is null unless Car has already built "UI Root", and the ControlLayer and
        // Screen_BottomLeft below would then be made at the root.
        GameObject ui = GameObject.Find("UI Root");
        MainScene scene = SceneTest.Child(null, "PBase").AddComponent<MainScene>();
        scene.enabled = false;
        SceneTest.Set(scene, "mGameEnter", Prefab<GameEnter>(GameObject.Find("UI Root/Screen_Left"), "GameEnter", (e, go) =>
        {
            e.Button = Child<UIButton>(go, "Button");
            e.Button.gameObject.AddComponent<UISprite>();
            e.Getfree = Child<UIButton>(go, "Getfree");
            e.Background = Child<UISprite>(go, "Background");
            e.Lock = Child<UISprite>(go, "Lock");
        }));
        SceneTest.Set(scene, "mHeartPanel", Prefab<HeartPanel>(GameObject.Find("UI Root/Screen_Top"), "HeartPanel", (h, go) =>
        {
            h.Label = Child<UILabel>(go, "Label");
            h.Widget = go.AddComponent<UIWidget>();
            h.Content = SceneTest.Child(go, "Content");
            h.Finger = SceneTest.Child(go, "Finger");
        }));
        // These run one at a time through SendMessage with RequireReceiver, so a renamed step
        // shows up as an error instead of being skipped.
        foreach (string step in new[] { "AutoInitEventMask", "InitPlayerCar", "InitSmoothCamera", "InitMissions", "InitMissionEvents" })
        {
            Send(scene, step);
        }
        Gearbox gearbox = Prefab<Gearbox>(GameObject.Find("UI Root/Screen_BottomRight"), "Gearbox", (g, go) =>
        {
            g.Rocker = SceneTest.Child(go, "Rocker");
            g.RotatePoint = SceneTest.Child(go, "RotatePoint");
            g.OutSizeTween = Child<TweenAlpha>(go, "OutSize");
            g.TurnButton = Child<DragObject>(go, "Turn");
            // The loop includes GearCount, so it makes GearCount + 1 sprites, Gear0 through
            // GearCountTaking. The tests tap Gear0 to stop and Gear2 to drive.
            for (int i = 0; i <= g.GearCount; i++) Child<UISprite>(go, "Gear" + i);
        });
        SceneTest.Set(scene, "mGearbox", gearbox);
        // The gearbox events are forwarded to the scene's handlers by name, as the prefab's wiring
        // would do.
        gearbox.OnGearChange += g => Send(scene, "OnGearChange", g);
        gearbox.OnGearChangeOver += g => Send(scene, "OnGearChangeOver", g);
        // ControlLayer sits directly under UI Root; the cockpit test expects that path to be gone
        // once the view changes.
        SceneTest.Set(scene, "mControlLayer", Child<DragObject>(ui, "ControlLayer"));
        SceneTest.Set(scene, "mMissionDialog", Prefab<DialogBox>(SceneTest.Child(ui, "Screen_BottomLeft"), "MissionDialogBox", (d, go) =>
        {
            d.AnimalRoot = SceneTest.Child(go, "AnimalRoot");
            d.Label = Child<UILabel>(go, "Label");
            d.Mask = Child<DragObject>(go, "Mask");
            d.MaskSprite = d.Mask.gameObject.AddComponent<UISprite>();
            d.Animal = Child<DragObject>(go, "Animal");
            d.Background = Child<UISprite>(go, "Background");
        }));
        return scene;
    }

    public static Radar Radar(PlayerCar car, Mission mission)
    {
        // The radar is parented to UI Root, so Car must have been called first.
        return Prefab<Radar>(GameObject.Find("UI Root"), "Radar", (r, go) =>
        {
            r.Content = Child<UIWidget>(go, "Content");
            GameObject content = r.Content.gameObject;
            r.MapBackground = Child<UITexture>(content, "Map");
            // The radar test places the car and mission 603 units out, half this width, and
            // expects their icons at the edge of the 200-wide world map.
            r.MapBackground.mainTexture = new Texture2D(1206, 1206);
            r.MissionPos = Child<UISprite>(content, "MissionPos");
            r.MissionTip = Child<UISprite>(content, "MissionTip");
            r.WorldMap = Child<UITexture>(content, "WorldMap");
            r.WorldMap.SetDimensions(200, 200);
            r.WorldCarIcon = Child<UISprite>(r.WorldMap.gameObject, "Car");
            r.WorldMissionIcon = Child<UISprite>(r.WorldMap.gameObject, "Mission");
            r.Car = car;
            r.CurMission = mission;
        });
    }

    // A button whose click calls the target's method, as the Inspector wires it.
    public static UIButton Button(GameObject parent, string name, MonoBehaviour target, string method)
    {
        // The BoxCollider gives the button something to be hit. A click runs the EventDelegate,
        // which calls the named method on the target.
        UIButton button = Child<UIButton>(parent, name);
        button.gameObject.AddComponent<BoxCollider>();
        button.onClick.Add(new EventDelegate(target, method));
        return button;
    }

    // A message to the script's object, as the engine or NGUI sends it.
    public static void Send(Component to, string message, object value = null)
    {
        // A null value picks the overload with no argument, so a message can't carry null.
        // RequireReceiver makes a message with no handler an error.
        if (value == null) to.gameObject.SendMessage(message, SendMessageOptions.RequireReceiver);
        else to.gameObject.SendMessage(message, value, SendMessageOptions.RequireReceiver);
    }

    public static bool IsPaused(PlayerCar car)
    {
        // Reads the private mIsPause field by reflection. If the field is renamed, GetField
        // returns null and the call throws.
        return (bool)typeof(PlayerCar).GetField("mIsPause", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(car);
    }

    // A touch on the object and its release, as NGUI's UICamera sends them.
    public static void Tap(GameObject go)
    {
        // Handlers that read UICamera.currentTouch see touch 1 during the press and release. It is
        // cleared afterwards so later code doesn't see a leftover touch.
        UICamera.currentTouchID = 1;
        UICamera.currentTouch = UICamera.GetTouch(1);
        Send(go.transform, "OnPress", true);
        Send(go.transform, "OnPress", false);
        UICamera.currentTouch = null;
    }
}

public class TownTests : SceneTest
{
    /// <summary>
    /// The GameManager singleton outlives each test instance, so the constructor clears its
    /// missions and choices.
    /// </summary>
    readonly GameManager gm = Singleton<GameManager>.Instance;

    public TownTests()
    {
        // Static flags such as IsLoading, Store.IsShowed and IsNeedGuide carry over between tests,
        // so each test starts from the same values.
        gm.ClearMissions();
        gm.ResetChoosePlayer();
        gm.IsNeedReload = true;
        PBase.IsLoading = false;
        Store.IsShowed = false;
        MainScene.IsNeedGuide = false;
    }

    public override void Dispose()
    {
        base.Dispose();
        // The launch test leaves IsLoading true once the scene change starts, so it is reset here
        // as well.
        PBase.IsLoading = false;
    }

    static void Drive(PlayerCar car, Vector3 to)
    {
        // Driving is a jump to the target followed by 0.2 s of frames, so the scene's per-frame
        // checks see the new position.
        car.transform.position = to;
        Run(0.2f);
    }

    static GameObject Find(string path) { return GameObject.Find(path); }

    [Fact]
    public void AGearTapDrivesTheCarAndGearZeroAtAMissionFliesToItAndLeavesForItsScene()
    {
        PlayerCar car = Car(new Vector3(0, 0, 200));
        Mission mission = Mission<MissionFireStation>("FireStation", Vector3.zero, "Character", "CameraSign");
        mission.transform.Find("CameraSign").position = new Vector3(0, 5, -10);
        MainScene scene = Scene();
        Run(0.2f);

        // The car starts 200 units from the mission; at z = 10 it is close enough for the launch
        // gate to show this mission, unlocked.
        Tap(Find("Gearbox/Gear2"));
        Assert.Equal(2, car.Gears);
        Drive(car, new Vector3(0, 0, 10));
        GameEnter enter = Find("GameEnter").GetComponent<GameEnter>();
        Assert.Equal("tip_P010", enter.Button.GetComponent<UISprite>().spriteName);
        Assert.False(enter.Lock.gameObject.activeSelf);

        Tap(Find("Gearbox/Gear0"));
        Assert.Equal(0, car.Gears);
        // Gear 0 pauses the car. After 3.5 s the camera should be one unit behind CameraSign: the
        // sign is at (0, 5, -10) and the camera is expected at (0, 5, -11).
        Assert.True(IsPaused(car));
        Run(3.5f);
        Assert.False(enter.gameObject.activeSelf);
        Assert.True((Camera.main.transform.position - new Vector3(0, 5, -11)).magnitude < 0.01f);
        Assert.Equal("FireStation", gm.CurrentMissionId);
        Assert.Equal(MissionState.Idle, gm.QueryMissionInstance("FireStation").State);
        Assert.True(PBase.IsLoading, "the scene change to the mini-game has begun");
    }

    [Fact]
    public void ACarThatBumpsIntoAWallTurnsAwayAndStopsTurningOnceItHasLeftTheWall()
    {
        PlayerCar car = Car(Vector3.zero);
        car.Gears = 2;
        Run(0.2f);
        // Builds a collision whose only contact pairs the car's own collider with a new Wall box
        // collider.
        Collision bump = new Collision { contacts = new[] { new ContactPoint { thisCollider = car.collider, otherCollider = Child<BoxCollider>(null, "Wall") } } };
        Send(car, "OnCollisionStay", bump);
        Run(0.2f);
        Quaternion turned = car.transform.rotation;
        // While in second gear and touching the wall, the car should turn more than 10 degrees
        // within 0.2 s.
        Assert.True(Quaternion.Angle(Quaternion.identity, turned) > 10);

        Send(car, "OnCollisionExit", bump);
        Run(0.5f);
        // After OnCollisionExit, the rotation may change by less than a degree over 0.5 s.
        Assert.True(Quaternion.Angle(turned, car.transform.rotation) < 1);
    }

    [Theory, InlineData(false), InlineData(true)]
    public void StoppingAtALockedMissionOpensTheStoreUnlessTheGameIsBought(bool purchased)
    {
        WJUtils.PurchasedInTests = purchased;
        PlayerCar car = Car(new Vector3(0, 0, 200));
        Mission mission = Mission<MissionP007>("P007", Vector3.zero, "Character", "CameraSign");
        Scene();
        Run(0.2f);
        Drive(car, new Vector3(0, 0, 10));
        Assert.Equal(!purchased, Find("GameEnter").GetComponent<GameEnter>().Lock.gameObject.activeSelf);

        // The log text from Logged shows which prefab loads were requested during the click. The
        // Store prefab appears only when the game is not bought, and the mission then goes to
        // Closing instead of staying Idle.
        string log = Logged(() => { Send(Find("PBase").transform, "OnClickEnterGameButton"); Run(0.2f); });
        Assert.Equal(!purchased, log.Contains("UI/Base/Prefabs/Store"));
        Assert.Equal(purchased ? MissionState.Idle : MissionState.Closing, mission.State);
    }

    [Theory, InlineData(false), InlineData(true)]
    public void TheCockpitViewPutsTheCameraInTheCabAndShowsTheLockUnlessTheGameIsBought(bool purchased)
    {
        WJUtils.PurchasedInTests = purchased;
        PlayerCar car = Car(Vector3.zero);
        MainScene scene = Scene();
        Run(0.2f);
        BoxCollider horn = car.transform.Find("horn").GetComponent<BoxCollider>();

        // The first OnViewChanged moves the camera into the cab. The SmoothCamera is turned off,
        // the ControlLayer is removed, and the horn becomes draggable. The LockPanel loads only
        // when the game is not bought.
        string log = Logged(() => Send(scene, "OnViewChanged"));
        Assert.Same(car.CameraPos.transform, Camera.main.transform.parent);
        Assert.False(Camera.main.GetComponent<SmoothCamera>().enabled);
        Assert.Null(Find("UI Root/ControlLayer"));
        Assert.True(horn.enabled && horn.GetComponent<DragObject>() != null);
        Assert.Equal(!purchased, log.Contains("UI/Main/Prefabs/LockPanel"));

        // A second call goes back to the outside view and turns the horn's collider off again.
        Send(scene, "OnViewChanged");
        Assert.Same(Find("Art").transform, Camera.main.transform.parent);
        Assert.False(horn.enabled);
    }

    [Fact]
    public void TheEmergencyCountdownOpensTheUniquenessMissionWithTheChosenAnimalsCallThenAsksForTheRadar()
    {
        gm.SetChoosePlayer("Player:1003");
        PlayerCar car = Car(Vector3.zero);
        Mission fire = Mission<MissionP005>("P005", new Vector3(300, 0, 0), "Character", "FireEffect", "CameraSign");
        MainScene scene = Scene();
        // The script stays off, so the per-second OnTick is started by hand. RunUntil allows up to
        // 125 s for the countdown to open the mission.
        scene.InvokeRepeating("OnTick", 1, 1);

        Assert.True(RunUntil(() => fire.State == MissionState.Opened, 125));
        Assert.True(IsPaused(car));
        Assert.NotNull(Find("MissionDialogBox/AnimalRoot/CH_Dog(Clone)"));
        Assert.Equal(fire.CurrentMissionTemp.TalkContent, Find("MissionDialogBox/Label").GetComponent<UILabel>().text);
        // About ten seconds after the dialog, the Radar prefab is requested.
        Assert.Contains("UI/Main/Prefabs/Radar", Logged(() => Run(10.7f)));
    }

    [Fact]
    public void TheRadarPlacesTheCarAndTheMissionOnItsMapsAndFlipsToTheWorldMapAndBack()
    {
        PlayerCar car = Car(new Vector3(603, 0, 0));
        Mission fire = Mission<MissionP005>("P005", new Vector3(0, 0, 603), "Character", "FireEffect", "CameraSign");
        Radar radar = Radar(car, fire);
        Run(1f);
        // The car at +x maps to the world map's bottom edge (0, -100), and the mission at +z to
        // its left edge (-100, 0).
        Assert.Equal(new Vector3(0, -100, 0), radar.WorldCarIcon.transform.localPosition);
        Assert.Equal(new Vector3(-100, 0, 0), radar.WorldMissionIcon.transform.localPosition);
        Assert.Equal(1f, radar.MissionTip.alpha, 3);

        Send(radar, "OnClickShowWorldMap");
        Run(0.7f);
        Assert.Equal(180f, radar.Content.transform.localEulerAngles.z, 1);
        Tap(radar.WorldMap.gameObject);
        Run(0.7f);
        // The sine of half the angle is 0 for both 0° and 360°, so either way back to the start
        // passes.
        Assert.Equal(0f, Math.Sin(radar.Content.transform.localEulerAngles.z * Math.PI / 360), 2);
    }

    [Fact]
    public void TheGiveupPanelShowsTheMissionAndHoldsTheCarCloseLetsItGoGiveupAsksToBeSure()
    {
        PlayerCar car = Car(Vector3.zero);
        Mission fire = Mission<MissionP005>("P005", new Vector3(0, 0, 300), "Character", "FireEffect", "CameraSign");
        Radar radar = Radar(car, fire);
        // Each call builds a fresh panel, because closing destroys the old one.
        Func<GiveupPanel> show = () => Prefab<GiveupPanel>(Find("UI Root/Screen_Center"), "GiveupPanel", (p, go) =>
        {
            p.DesLabel = Child<UILabel>(go, "DesLabel");
            p.Mask = Child<UISprite>(go, "Mask");
            GameObject content = Child(go, "content");
            Button(content, "close", p, "OnClickClose");
            Button(content, "giveup", p, "OnClickGiveup");
            p.RadarPanel = radar;
        });
        GiveupPanel panel = show();
        Run(0.5f);
        Assert.Equal(fire.CurrentMissionTemp.Description, panel.DesLabel.text);
        Assert.True(IsPaused(car));

        Send(Find("GiveupPanel/content/close").transform, "OnClick");
        Run(0.5f);
        Assert.False(IsPaused(car));
        // Unity's overloaded == makes a destroyed panel compare equal to null.
        Assert.True(panel == null, "the panel goes once it has shrunk");

        show();
        Run(0.5f);
        // Giveup keeps the car paused and asks for confirmation through the MessageBox prefab,
        // rather than leaving the mission at once.
        string log = Logged(() => Send(Find("GiveupPanel/content/giveup").transform, "OnClick"));
        Assert.True(IsPaused(car));
        Assert.Contains("UI/Common/Prefabs/MessageBox", log);
    }
}
