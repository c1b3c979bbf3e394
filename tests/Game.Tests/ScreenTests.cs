// J04, J05, J11, J13, J35, J36, J38, J43: Home, Choose, the medal wall, the story, the popup and mini-game menus, the snapshot and the finger prompt;
// and the UI pieces that screens share: the mission button, the mood box, the scroll view and the fades.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test builds, under fixed slash paths, the objects that a scene or prefab would hold, runs
/// frames through the SceneTest helpers and then checks game-object state, static flags and the
/// scene that gets loaded. The constructor resets the shared statics, and xUnit builds a new
/// instance for each test, so every test starts with no loading, the store closed, sound on and the
/// default animal.
/// </summary>
public class ScreenTests : SceneTest
{
    /// <summary>
    /// DeclaredOnly hides inherited members, so a private method on a base class is not found
    /// through the derived type. Method therefore checks each level of the hierarchy in turn.
    /// </summary>
    const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

    /// <summary>
    /// These statics outlive a scene. A test that ended while loading, with the store shown or with
    /// sound muted would otherwise change what the next test sees.
    /// </summary>
    public ScreenTests()
    {
        PBase.IsLoading = false;
        Store.IsShowed = false;
        WJSound2D.Mute = false;
        Singleton<GameManager>.Instance.ResetChoosePlayer();
    }

    static T Add<T>(string path) where T : Component { return Make(path).AddComponent<T>(); }

    static MethodInfo Method(object o, string name)
    {
        // The walk starts at the runtime type and moves up, so the most-derived declaration wins.
        // If no type declares the name, t becomes null once the walk passes object, and the call
        // throws a NullReferenceException. An overloaded name makes GetMethod throw
        // AmbiguousMatchException.
        for (Type t = o.GetType(); ; t = t.BaseType) if (t.GetMethod(name, All) != null) return t.GetMethod(name, All);
    }

    /// <summary>
    /// Binds a private handler of the page to the typed event delegate, the same way the page
    /// subscribes itself. If the signatures differ, CreateDelegate throws ArgumentException.
    /// </summary>
    static T On<T>(object o, string name) where T : Delegate { return (T)Delegate.CreateDelegate(typeof(T), o, Method(o, name)); }

    // What every scene holds for the view and NGUI: the 3D camera, the UI Root with its camera and anchors.
    static void Ui()
    {
        Add<Camera>("Main Camera");
        Add<UIRoot>("UI Root");
        Camera cam = Add<Camera>("UI Root/Camera");
        // The UI camera is orthographic with size 1, so NGUI sees a normal UI camera when it
        // places widgets and anchors.
        cam.orthographic = true;
        cam.orthographicSize = 1;
        cam.gameObject.AddComponent<UICamera>();
        // These are the three anchors that pages look up by name, for example AutoInitTopAnchor
        // and the mini-game menu under Screen_TopLeft.
        foreach (string s in new[] { "Screen_Top", "Screen_TopLeft", "Screen_TopRight" }) Add<UIAnchor>("UI Root/" + s);
    }

    // A page whose Awake stopped at its first UI prefab (a blank placeholder without its script), with the steps of SuperAwake that need none.
    static T Page<T>() where T : PBase
    {
        // Every page is named "PBase", the name the scenes give their page object. The two
        // AutoInit steps are called through reflection because Awake never reached them.
        // AutoInitEventMask is what fills the mEventMask field that the photo test reads.
        T page = new GameObject("PBase").AddComponent<T>();
        Call(page, "AutoInitEventMask");
        Call(page, "AutoInitTopAnchor");
        return page;
    }

    static GameObject Button(string path, MonoBehaviour target = null, string method = null)
    {
        UIButton b = Add<UIButton>(path);
        b.gameObject.AddComponent<UISprite>();
        // The handler is wired by method name, as the Inspector does. Click then reaches it
        // through UIButton's own OnClick.
        if (target != null) b.onClick.Add(new EventDelegate(target, method));
        return b.gameObject;
    }

    // NGUI's UICamera: a press or release on the touched object, and a click.
    static void Press(GameObject go, bool down)
    {
        // Handlers read UICamera.currentTouch, so touch 0 is made current before the message goes
        // out. DontRequireReceiver keeps objects without an OnPress from logging an error.
        UICamera.currentTouchID = 0;
        UICamera.currentTouch = UICamera.GetTouch(0);
        go.SendMessage("OnPress", down, SendMessageOptions.DontRequireReceiver);
    }

    static void Tap(GameObject go) { Press(go, true); Press(go, false); }
    static void Click(GameObject go) { go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver); }

    // The loading scene that LoadingScene.GotoScene opens additively, run until the asked scene is in.
    static string Loaded()
    {
        Assert.True(PBase.IsLoading, "a scene change was asked for");
        GameObject go = new GameObject("LoadingScene");
        go.AddComponent<UIPanel>();
        go.AddComponent<LoadingScene>();
        // LoadingScene clears PBase.IsLoading once the requested scene is in. The run is capped at
        // 10 seconds so that a load that never finishes fails the assert instead of hanging.
        Assert.True(RunUntil(() => !PBase.IsLoading, 10));
        return Application.loadedLevelName;
    }

    [Fact]
    public void HomeStartsANewRunAndPlayGoesToChoose()
    {
        // Each value is set to the opposite of what Home should leave, so the asserts after the
        // first frame show that Home itself reset it.
        GameManager gm = Singleton<GameManager>.Instance;
        gm.IsNeedReload = false;
        gm.CurrentMissionId = "P001";
        MainScene.IsNeedGuide = false;
        Ui();
        GameObject play = Button("UI Root/PlayGame");
        foreach (string b in new[] { "ForParents", "Info", "Store", "Sound" }) Button("UI Root/" + b);
        Add<UISprite>("UI Root/logo");
        DragObject skip = Add<DragObject>("UI Root/Skip");
        new GameObject("Home").AddComponent<HomeScene>();   // its Awake stops at the heart prefab

        // After one frame Home has started a fresh run: it asks for a reload, clears the mission,
        // turns the guide back on and keeps Play hidden.
        Run(Frame);
        Assert.True(gm.IsNeedReload);
        Assert.Equal("", gm.CurrentMissionId);
        Assert.True(MainScene.IsNeedGuide);
        Assert.False(play.activeSelf);

        // Pressing Skip is what reveals the Play button. Clicking Play then asks for the Choose
        // scene.
        Press(skip.gameObject, true);
        Assert.True(play.activeSelf);
        Click(play);
        Assert.Equal("Choose", Loaded());
    }

    // The Choose scene and its six animals as their CH_ prefabs and Player.Start would make them.
    static List<Player> Choose(out GameObject turntable)
    {
        Ui();
        Make("Turntable/Base/Characters");
        turntable = Make("Turntable");
        Make("PoleRoot");
        // InitGetfree looks for this sprite with its DragObject. It is called by hand below
        // because Awake stopped before reaching it.
        Add<UISprite>("UI Root/Getfree").gameObject.AddComponent<DragObject>();
        ChooseScene scene = new GameObject("PBase").AddComponent<ChooseScene>();
        Run(Frame);   // InitCharacters stops at the first animal: its blank CH_ placeholder has no collider
        Call(scene, "InitGetfree");
        // The scene's own list is fetched by reference, so each Player added below becomes one of
        // the scene's animals.
        List<Player> players = Get<List<Player>>(scene, "mPlayers");
        // Each character template yields one Player, named by its key and dressed in its Cloth
        // child. Its Lock child starts hidden, and the Player's refresh shows it again for a
        // locked animal.
        foreach (CharacterTemplate tem in CharacterTemplate.Lis("Player"))
        {
            string path = "Turntable/Base/Characters/" + tem.key;
            Make(path + "/Clothes/" + tem.Cloth);
            Make(path + "/Lock").SetActive(false);
            Player p = Make(path).AddComponent<Player>();
            p.Id = tem.key;
            DragObject d = p.gameObject.AddComponent<DragObject>();
            // These are the three drag handlers that InitCharacters attaches, bound to the scene's
            // private methods.
            d.OnTouchBegin += On<DragObject.EventTouchBegin>(scene, "OnTouchCharacterBegin");
            d.OnMoving += On<DragObject.EventMoving>(scene, "OnCharacterMoving");
            d.OnTouchEnd += On<DragObject.EventTouchEnd>(scene, "OnTouchCharacterEnd");
            d.NoTouchEffect = true;
            players.Add(p);
        }
        Run(Frame);   // Player.Start makes a blank halo: the real one has the glow emitter that ShowHalo drives
        foreach (Player p in players)
        {
            Set(p, "mLock", p.transform.Find("Lock").gameObject);
            GameObject halo = new GameObject("halo");
            halo.AddComponent<ParticleEmitter>();
            new GameObject("glow").AddComponent<ParticleEmitter>().transform.parent = halo.transform;
            Set(p, "mHalo", halo);
            // Dirty makes the next frame refresh each Player with the replaced lock and halo,
            // which sets its lock and selection state.
            p.Dirty = true;
        }
        Run(Frame);
        return players;
    }

    [Fact]
    public void ChoosingALockedAnimalOpensTheStoreAndAFreeOneIsSavedAndGoesToMain()
    {
        // The saved choice is 1003 at a saved rotation of 60 degrees. With that setup the locked
        // animal at index 1 starts at the front and the free cat at index 0 does not.
        Singleton<GameManager>.Instance.SetChoosePlayer("Player:1003");
        Singleton<GameManager>.Instance.SetChooseSceneRotation(60);
        GameObject turntable;
        List<Player> players = Choose(out turntable);
        Assert.True(players[1].transform.Find("Lock").gameObject.activeSelf);
        Assert.False(players[0].transform.Find("Lock").gameObject.activeSelf);

        // Tapping the locked front animal loads the store prefab, and the saved choice stays 1003.
        string log = Logged(() => Tap(players[1].gameObject));   // the front one is locked
        Assert.Contains("UI/Base/Prefabs/Store", log);
        Assert.Equal("Player:1003", Singleton<GameManager>.Instance.QueryChoosedPlayerID());

        // The first tap on a side animal only turns the turntable. After 0.4 seconds the cat is
        // selected and the turntable has returned to the identity rotation, within half a degree.
        Tap(players[0].gameObject);   // turns the free cat to the front
        Run(0.4f);
        Assert.True(players[0].IsSelected);
        Assert.InRange(Quaternion.Angle(Quaternion.identity, turntable.transform.rotation), 0f, 0.5f);
        // A second tap on the selected front animal saves its id and a rotation of 0. A scene load
        // then starts within 5 seconds and ends in Main.
        Tap(players[0].gameObject);
        Assert.Equal("Player:1001", Singleton<GameManager>.Instance.QueryChoosedPlayerID());
        Assert.Equal(0f, Singleton<GameManager>.Instance.QueryChooseSceneRotation());
        Assert.True(RunUntil(() => PBase.IsLoading, 5));
        Assert.Equal("Main", Loaded());
    }

    [Fact]
    public void DraggingTheTurntableSnapsToTheNearestSlotAndSelectsThatAnimal()
    {
        GameObject turntable;
        List<Player> players = Choose(out turntable);
        GameObject cat = players[0].gameObject;
        Press(cat, true);
        // A 700-pixel drag to the left turns the turntable 100 degrees, which is 7 pixels per
        // degree.
        cat.SendMessage("OnDrag", new Vector2(-700, 0), SendMessageOptions.DontRequireReceiver);   // 100 degrees
        Assert.InRange(turntable.transform.rotation.eulerAngles.y, 99f, 101f);
        Press(cat, false);
        Run(0.4f);
        // On release the turntable snaps to the nearest 60-degree slot, one slot per animal. 100
        // degrees is 20 away from 120 and 40 away from 60, so it settles at 120, the slot of index
        // 2.
        Assert.InRange(turntable.transform.rotation.eulerAngles.y, 119.5f, 120.5f);
        Assert.True(players[2].IsSelected);
        Assert.False(players[0].IsSelected);
        // Dragging selects an animal but does not choose it, so no scene load starts.
        Assert.False(PBase.IsLoading);
    }

    // The medal wall page with the objects BindElement looks for; the wall and cells as their prefabs would make them.
    static MedalWallScene MedalWall(out MedalWall wall, out HeartPanel hearts)
    {
        Ui();
        hearts = Add<HeartPanel>("UI Root/Screen_TopRight/HeartPanel");
        hearts.Label = Add<UILabel>("UI Root/Screen_TopRight/HeartPanel/Label");
        hearts.Widget = hearts.gameObject.AddComponent<UIWidget>();
        wall = Add<MedalWall>("UI Root/MedalWall");
        wall.ScrollView = Add<UIScrollView>("UI Root/MedalWall/Scroll");
        wall.ScrollView.gameObject.AddComponent<UIPanel>();
        Add<Medalbox>("UI Root/MedalBox");
        Add<MedalTrashcan>("UI Root/Trashcan");
        Add<UISprite>("UI Root/Trashcan/front");
        Make("UI Root/Trashcan/pt");
        MedalWallScene scene = Page<MedalWallScene>();   // its Awake stops at the popup prefab
        // Awake stopped at the popup prefab, so binding and init are called by hand. The heart
        // panel is then set directly on the scene.
        Call(scene, "BindElement");
        Call(scene, "InitElement");
        Set(scene, "mHeartPanel", hearts);
        Run(Frame);   // the wall loads Medals_Data, then InitCells stops: the blank MedalCell prefab has no script
        return scene;
    }

    static DragObject Medal(string path, string id, int cell)
    {
        // The wall reads a medal through these tags: MedalID as a string and CellIndex as the int
        // of the cell the medal came from.
        MonoTag tag = Add<UISprite>(path).gameObject.AddComponent<MonoTag>();
        tag.Tags["MedalID"] = id;
        tag.Tags["CellIndex"] = cell;
        return tag.gameObject.AddComponent<DragObject>();
    }

    [Fact]
    public void AMedalDroppedInTheBinIsRefundedAndTheWallSaved()
    {
        UserData.Instance.SetValue("HeartCount", 5);
        // Medals_Data holds one id per cell, separated by colons, with -1 for an empty cell.
        // "1001:1003:-1" parses to three cells.
        UserData.Instance.SetValue("Medals_Data", "1001:1003:-1");
        MedalWall wall;
        HeartPanel hearts;
        MedalWall(out wall, out hearts);
        Assert.Equal(new List<int> { 1001, 1003, -1 }, Get<List<int>>(wall, "mMedals"));

        List<MedalCell> cells = new List<MedalCell>();
        for (int i = 0; i < 3; i++)
        {
            string path = "UI Root/MedalWall/Scroll/Cell" + i;
            Add<UISprite>(path + "/bg");
            Make(path + "/Container");
            MedalCell cell = Add<MedalCell>(path);
            cell.Wall = wall;
            cell.CellIndex = i;
            cells.Add(cell);
        }
        Medal("UI Root/MedalWall/Scroll/Cell0/Container/Sprite", "1001", 0);
        // The scene-made cells replace the list that InitCells never filled, so the wall can find
        // cell 2's Container when a medal returns there.
        Set(wall, "mMedalCells", cells);
        // "UI Root/Sprite" and the Trashcan both sit at the UI Root origin, so this medal is
        // released over the bin.
        DragObject medal = Medal("UI Root/Sprite", "1003", 1);   // popped out of cell 1 and held over the bin
        medal.OnTouchEnd += Get<DragObject.EventTouchEnd>(wall, "OnMedalTouchEnd");
        Run(Frame);

        Tap(medal.gameObject);
        // The refund adds the medal's price to the hearts: 5 plus the price of 10 shown in the
        // store gives 15. The wall is saved at once with cell 1 emptied.
        Assert.Equal(15, HeartPanel.GetHeartCount());
        Assert.Equal("1001:-1:-1", PlayerPrefs.GetString("Medals_Data"));
        // The medal is destroyed only after its drop into the bin plays out. The heart label
        // catches up within the same second.
        Run(1f);
        Assert.True(medal == null, "the medal goes into the bin");
        Assert.Equal("15", hearts.Label.text);

        DragObject other = Medal("UI Root/Sprite", "1003", 2);   // popped out of cell 2 and let go away from the bin
        // Moving the medal 1000 units up puts it away from the bin, so the release sends it back
        // to its own cell.
        other.transform.localPosition = new Vector3(0, 1000, 0);
        other.OnTouchEnd += Get<DragObject.EventTouchEnd>(wall, "OnMedalTouchEnd");
        string log = Logged(() => Tap(other.gameObject));
        Assert.Contains("Particles/MedalStar", log);
        Assert.DoesNotContain("Exception", log);
        // A medal that is not binned returns to the Container of its CellIndex cell. It plays the
        // star particle, and the wall is saved with 1003 in cell 2.
        Assert.Same(cells[2].transform.Find("Container"), other.transform.parent);
        Assert.Equal("1001:-1:1003", PlayerPrefs.GetString("Medals_Data"));
    }

    [Fact]
    public void AMedalIsBoughtOnlyWithEnoughHeartsAndCostsItsPrice()
    {
        UserData.Instance.SetValue("HeartCount", 5);
        MedalWall wall;
        HeartPanel hearts;
        MedalWallScene scene = MedalWall(out wall, out hearts);
        foreach (string n in new[] { "icon", "lock", "content" }) Add<UISprite>("UI Root/MedalBox/Scroll/Item/" + n);
        Add<UILabel>("UI Root/MedalBox/Scroll/Item/price");
        Add<UIScrollView>("UI Root/MedalBox/Scroll");
        MedalItem item = Add<MedalItem>("UI Root/MedalBox/Scroll/Item");   // the MedalItem prefab
        item.MedalID = "1003";
        Run(2 * Frame);
        UIWidget content = GameObject.Find("UI Root/MedalBox/Scroll/Item/content").GetComponent<UIWidget>();
        Assert.Equal("10", GameObject.Find("UI Root/MedalBox/Scroll/Item/price").GetComponent<UILabel>().text);
        // With 5 hearts the price of 10 cannot be paid, so the item's content is dimmed to an
        // alpha of 0.6.
        Assert.Equal(0.6f, content.alpha, 3);

        Func<GameObject> dragOut = () =>
        {
            Press(item.gameObject, true);
            // The touch is moved 70 pixels up before the drag and reset afterwards, so each call
            // to dragOut starts from the same point.
            UICamera.currentTouch.pos = new Vector2(0, 70);
            item.gameObject.SendMessage("OnDrag", new Vector2(0, 70), SendMessageOptions.DontRequireReceiver);
            Press(item.gameObject, false);
            UICamera.currentTouch.pos = Vector2.zero;
            return GameObject.Find("UI Root/Sprite");
        };
        // An item that cannot be afforded does not hand out a draggable medal.
        Assert.Null(dragOut());

        UserData.Instance.SetValue("HeartCount", 12);
        // Dirty makes the item check the heart count again on the next frame. With 12 hearts it
        // shows at full alpha.
        item.Dirty();
        Run(Frame);
        Assert.Equal(1f, content.alpha, 3);
        GameObject bought = dragOut();
        Assert.Equal("1003", (string)bought.GetComponent<MonoTag>().Tags["MedalID"]);
        // Passing false to UseHeart, as a drop on an empty cell does, charges the price: 12 minus
        // 10 leaves 2.
        Call(scene, "UseHeart", bought.GetComponent<DragObject>(), false);   // its drop on an empty cell
        Assert.Equal(2, HeartPanel.GetHeartCount());
    }

    [Fact]
    public void AStoryGoesToItsNextPageOnceWhenItsAnimationFinishes()
    {
        // The flag is left set as if an earlier story had finished. The assert below shows that a
        // new story still waits for its own animation.
        PStory.sIsFinished = true;   // left by an earlier story
        Ui();
        Make("Story/Player");
        AniEventReceiver receiver = Make("Story").AddComponent<AniEventReceiver>();
        PStory story = new GameObject("PStory").AddComponent<PStory>();
        story.NextPage = PageNumber.P014;

        Run(0.5f);
        Assert.False(PBase.IsLoading);
        GameObject player = GameObject.Find("Player_Replaced");
        // The story swaps in the player model under the receiver and makes it the receiver's
        // behaviour target. The plain "Player" object is gone.
        Assert.Same(receiver.transform, player.transform.parent);
        Assert.Same(player, receiver.BehaviourTarget);
        Assert.Null(GameObject.Find("Player"));

        string log = Logged(() =>
        {
            receiver.gameObject.SendMessage("AER_Finish", SendMessageOptions.DontRequireReceiver);
            Run(0.3f);
            Tap(GameObject.Find("UI Root/Story Event Mask"));
        });
        // Splitting the log on the white loading scene gives two parts, so it was opened once even
        // though both the finish and the tap came.
        Assert.Equal(2, log.Split("LoadLevelAdditive LoadingScene_White").Length);
        Assert.Equal("P014", Loaded());
    }

    // The PopupMenu prefab: an anchored LBPopupMenu whose buttons call PopupMenu.OnPopupMenuClick, as its Inspector sets.
    static PopupMenu Popup()
    {
        GameObject go = Make("UI Root/GameMenu");
        // The object is built inactive so that every Inspector field is set before LBPopupMenu and
        // PopupMenu wake. Activating it then runs their Awake.
        go.SetActive(false);
        go.AddComponent<UIAnchor>().side = UIAnchor.Side.TopRight;
        LBPopupMenu lb = go.AddComponent<LBPopupMenu>();
        lb.ButtonAtlas = new GameObject("Atlas").AddComponent<UIAtlas>();
        foreach (string n in new[] { "but_menu", "but_home", "but_pic", "but_store", "but_music", "but_music_off", "none" })
            lb.ButtonAtlas.spriteList.Add(new UISpriteData { name = n, width = 60, height = 60 });
        lb.ButtonMain = "but_menu";
        lb.ButtonVertical = new List<string> { "but_home", "but_pic", "but_store" };
        lb.ButtonHorizontal = new List<string> { "but_music" };
        lb.ButtonVerticalOutSide = new List<string>();
        lb.ButtonHorizontalOutSide = new List<string>();
        lb.ButtonMusic = "but_music";
        lb.ButtonMusicMute = "but_music_off";
        lb.ClickTarget = go;
        lb.ClickTargetMethod = "OnPopupMenuClick";
        PopupMenu popup = go.AddComponent<PopupMenu>();
        go.SetActive(true);
        return popup;
    }

    [Fact]
    public void ThePopupMenuOpensRunsItsButtonsAndClosesOnItsMask()
    {
        Ui();
        PopupMenu popup = Popup();
        int home = 0;
        popup.OnClickGoHome += () => home++;
        Run(Frame);
        Transform menu = popup.transform;
        // The menu creates its own Mask child, which stays hidden while the menu is closed.
        GameObject mask = menu.Find("Mask").gameObject;
        Assert.False(mask.activeSelf);

        Click(menu.Find("but_menu").gameObject);
        Run(0.3f);
        Assert.True(LBPopupMenu.Current.IsOpened);
        Assert.True(mask.activeSelf);
        // but_pic is the second vertical button, and it sits at the asserted offset once the
        // 0.3-second opening has run.
        Assert.Equal(-31f - 70f * 2, menu.Find("but_pic").localPosition.y, 2);

        Click(menu.Find("but_home").gameObject);
        Assert.Equal(1, home);
        // The music button toggles the global mute and shows the mute sprite child instead of the
        // plain one. Mute is cleared again because the mask press below does not touch it.
        Click(menu.Find("but_music").gameObject);
        Assert.True(WJSound2D.Mute);
        Assert.True(menu.Find("but_music/but_music_off").gameObject.activeSelf);
        Assert.False(menu.Find("but_music/but_music").gameObject.activeSelf);
        WJSound2D.Mute = false;

        // Pressing the mask closes the menu. After 0.4 seconds the menu is shut, the mask is off
        // and the vertical buttons are hidden.
        Press(mask, true);
        Run(0.4f);
        Assert.False(LBPopupMenu.Current.IsOpened);
        Assert.False(mask.activeSelf);
        Assert.False(menu.Find("but_home").gameObject.activeSelf);
    }

    [Fact]
    public void ThePhotoButtonShowsTheSnapshotAndClosingItReleasesThePicture()
    {
        Ui();
        PopupMenu popup = Popup();
        P006Scene page = Page<P006Scene>();
        // what AutoInitPopup, AutoInitSnapShot and AutoInitSnapShotWatermark do with their prefabs
        Set(page, "mGameMenu", popup.gameObject);
        popup.OnClickTakePhoto += On<PopupMenu.EventParamNull>(page, "OnClickTakePhoto");
        GameObject mark = Make("UI Root/SnapshotWaterMark");
        mark.SetActive(false);
        Set(page, "mSnapshotWaterMark", mark);
        UITexture photo = Add<UITexture>("UI Root/Snapshot/Photo");
        Snapshot shot = photo.transform.parent.gameObject.AddComponent<Snapshot>();
        GameObject close = Button("UI Root/Snapshot/ButtonClose", shot, "OnSnapshotButtonClick");
        shot.OnClickClose += On<Snapshot.EventClose>(page, "OnSnapshotClickClose");
        Set(page, "mSnapshot", shot);
        Run(Frame);
        // The snapshot starts hidden until a photo is taken.
        Assert.False(shot.gameObject.activeSelf);
        UIWidget eventMask = Get<UIWidget>(page, "mEventMask");

        Click(popup.transform.Find("but_menu").gameObject);
        Click(popup.transform.Find("but_pic").gameObject);
        // Taking a photo hides the menu, so it is not in the picture, and raises the event mask to
        // block taps while the capture runs.
        Assert.False(popup.gameObject.activeSelf);
        Assert.True(eventMask.gameObject.activeSelf);
        // After 0.6 seconds the snapshot shows a screen-wide capture. The menu is back, the event
        // mask is down and the watermark is hidden again.
        Run(0.6f);
        Assert.True(shot.gameObject.activeSelf);
        Texture2D picture = (Texture2D)photo.mainTexture;
        Assert.Equal(Screen.width, picture.width);
        Assert.True(popup.gameObject.activeSelf);
        Assert.False(eventMask.gameObject.activeSelf);
        Assert.False(mark.activeSelf);

        Click(close);
        Run(Frame);
        Assert.False(shot.gameObject.activeSelf);
        // Unity's overloaded == reports a destroyed texture as null, which shows that closing the
        // snapshot destroys the capture.
        Assert.True(picture == null, "the screenshot is released");
    }

    [Fact]
    public void TheMiniGameMenuHidesItsCameraAndGoesBackToMain()
    {
        Ui();
        foreach (string b in new[] { "P011", "P012", "P013" }) Button("UI Root/" + b);
        FireStationScene page = Page<FireStationScene>();
        MiniGameMenu menu = Add<MiniGameMenu>("UI Root/Screen_TopLeft/MiniGameMenu");
        GameObject back = Button("UI Root/Screen_TopLeft/MiniGameMenu/Back", menu, "OnClickGoback");
        GameObject camera = Make("UI Root/Screen_TopLeft/MiniGameMenu/Camera");
        // what AutoInitMiniGameMenu does with the prefab
        menu.OnClickGoToMainScene += On<MiniGameMenu.EventClickButton>(page, "OnClickGoToMain");
        // DisableCamera is what hides the menu's Camera child, so the photo button is not offered
        // in a mini-game.
        menu.DisableCamera();
        Run(Frame);

        Assert.False(camera.activeSelf);
        // Back raises OnClickGoToMainScene, which the page handles by loading Main.
        Click(back);
        Assert.Equal("Main", Loaded());
    }

    [Fact]
    public void TheFingerPromptFadesInOverItsTargetSwingsAndFadesOut()
    {
        Ui();
        GameObject target = new GameObject("Target");
        // The main camera sits at the origin facing +z, so a point 10 units ahead lies in the
        // middle of its view.
        target.transform.position = new Vector3(0, 0, 10);   // the middle of the main camera's view
        Run(Frame);
        // The prompt makes its icon under UI Root and starts it fully transparent.
        FingerPromptObject finger = new FingerPromptObject();
        UISprite icon = finger.PromptIcon;
        Assert.Same(GameObject.Find("UI Root").transform, icon.transform.parent);
        Assert.Equal(0f, icon.alpha);

        // The offset is applied in UI units, so the icon starts at x = 10.
        finger.ShowPrompt(target, new Vector3(10, 0, 0));
        Assert.Equal(10f, icon.transform.localPosition.x, 2);
        // The icon fades in over 0.3 seconds. After 0.4 seconds more its swing is half way out,
        // eased.
        Run(0.3f);
        Assert.Equal(1f, icon.alpha, 2);
        Run(0.4f);
        Assert.InRange(icon.transform.localPosition.x, 121.5f, 123.5f);   // half way out, eased

        // Hiding fades the icon out within 0.3 seconds. It stays at 0 a second later, so the swing
        // does not bring it back.
        finger.HidePrompt();
        Run(0.3f);
        Assert.Equal(0f, icon.alpha, 2);
        Run(1f);
        Assert.Equal(0f, icon.alpha, 2);
    }

    [Fact]
    public void AMissionButtonShownWhileTheOldOneFadesStaysShown()
    {
        GameEnter enter = Add<GameEnter>("UI Root/GameEnter");   // the GameEnter prefab
        enter.Button = Add<UIButton>("UI Root/GameEnter/Button");
        enter.Button.gameObject.AddComponent<UISprite>();
        enter.Getfree = Add<UIButton>("UI Root/GameEnter/Getfree");
        enter.Background = Add<UISprite>("UI Root/GameEnter/Background");
        enter.Lock = Add<UISprite>("UI Root/GameEnter/Lock");
        Run(Frame);
        // The second Show comes 0.2 seconds into the fade that Disappear started. The end of that
        // fade must not hide or dim the button shown again.
        enter.Show("tip_P001", false, false);
        Run(0.4f);
        enter.Disappear();
        Run(0.2f);
        enter.Show("tip_P002", false, false);
        Run(1f);
        Assert.True(enter.gameObject.activeSelf);
        Assert.Equal(1f, enter.Background.alpha);
    }

    [Fact]
    public void AMoodBoxShownAgainRightAfterItsHideStays()
    {
        Ui();
        Add<UISprite>("Moodbox/background");
        Add<UISprite>("Moodbox/mood");
        Make("Moodbox").AddComponent<UIPanel>();
        Moodbox box = Add<Moodbox>("Moodbox");   // the Moodbox prefab
        box.Target = new GameObject("Locator01");
        box.Show(MoodType.moodGood);
        Run(0.4f);
        // The Hide is cut short 0.1 seconds in by a new Show. The box must survive and be back at
        // full scale 0.5 seconds later.
        box.Hide();
        Run(0.1f);
        box.Show(MoodType.moodHelp);
        Run(0.5f);
        Assert.True(box != null, "the box shown again is kept");
        Assert.Equal(1f, box.transform.localScale.x, 3);
    }

    [Fact]
    public void AnEmptyScrollViewMovesToItsEndWithoutLosingItsGrid()
    {
        LBScrollview view = Add<LBScrollview>("ScrollView");   // its items come later
        // The scroll view has no items, so moving to the top must still leave its lsv__Grid child
        // in place near x = 0.
        view.MoveToTop();
        Run(0.5f);
        Assert.InRange(view.transform.Find("lsv__Grid").localPosition.x, -0.5f, 0f);
    }

    [Fact]
    public void FadingOutChildrenHidesTheRootWhenItsFirstChildIsOff()
    {
        // The first child is inactive and the second is active. After the 0.3-second fade the root
        // itself is turned off.
        Make("Root/Off").AddComponent<UISprite>().gameObject.SetActive(false);
        Add<UISprite>("Root/Sprite");
        GameObject root = GameObject.Find("Root");
        WJNGUITools.FadeOutChildren(root, 0.3f);
        Run(0.5f);
        Assert.False(root.activeSelf);
    }

    [Fact]
    public void AQuarterTurnedFadeImageCoversTheScreen()
    {
        Camera cam = Add<Camera>("Fade");   // the _CameraScreenFade prefab, one world unit a pixel
        cam.orthographic = true;
        // A half-height orthographic size makes one world unit equal one screen pixel, so the
        // quad's scale reads in pixels.
        cam.orthographicSize = Screen.height / 2;
        WJScreenFade fade = cam.gameObject.AddComponent<WJScreenFade>();
        MeshRenderer quad = Add<MeshRenderer>("Fade/_ScreenFade");
        quad.material = new Material(null);
        Set(fade, "m_texture", new Texture2D(1024, 512));
        // Turned 90 degrees, the 1024 by 512 image lies with its width along the screen's
        // 768-pixel height and its height along the 1024-pixel width. Covering needs the larger of
        // 768/1024 and 1024/512, which is 2, so the quad is scaled to 2048 by 1024.
        Set(fade, "m_rotationZ", 90f);
        Run(Frame);
        Assert.Equal(2048f, quad.transform.localScale.x, 1);   // along the screen's height, at least 768
        Assert.Equal(1024f, quad.transform.localScale.y, 1);   // along its width, at least 1024
    }
}
