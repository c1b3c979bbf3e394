// J14-J17, J22, J30: the rules of the mini-games P001-P004 and P014/P016, and the heart reward when one is finished.
using System.Reflection;
using UnityEngine;
using Xunit;

public class MiniGameTests : SceneTest
{
    // The named object at a path ("Art/machineStone"), made with its parents where the scene lacks it; placed when given x, y, z.
    static GameObject Make(string path, params float[] at)
    {
        // Only exactly three numbers place the object; none, or any other count, keeps the
        // position Make gave it.
        GameObject go = SceneTest.Make(path);
        if (at.Length == 3) go.transform.position = new Vector3(at[0], at[1], at[2]);
        return go;
    }

    static GameObject Painted(string path, params float[] at)
    {
        GameObject go = Make(path, at);
        // Gives the object a renderer with its own material, for scene code that reads or fades
        // that material's color.
        go.AddComponent<MeshRenderer>().material = new Material(null);
        return go;
    }

    // The scene's cameras: the main 3D one looking along +z, and NGUI's under the UI Root.
    static void MakeCameras(float x, float y, float z)
    {
        GameObject main = Make("Main Camera", x, y, z);
        main.tag = "MainCamera";
        main.AddComponent<Camera>();
        // NGUI's UI Root, with an orthographic camera that carries UICamera, the component that
        // turns input into OnPress and OnDrag messages.
        Make("UI Root").AddComponent<UIRoot>();
        Make("UI Root/Camera").AddComponent<Camera>().orthographic = true;
        // Make finds the object made on the line above, so Camera and UICamera share one object.
        Make("UI Root/Camera").AddComponent<UICamera>();
    }

    // A model's legacy Animation with (empty) clips of these names.
    static void Clips(GameObject go, params string[] names)
    {
        Animation animation = go.AddComponent<Animation>();
        foreach (string name in names) animation.AddClip(new AnimationClip(), name);
    }

    // A touch as NGUI's UICamera sends it to the touched object.
    static void Touch(GameObject go, bool pressed)
    {
        // Touch 0 is made current first, since a handler may read UICamera.currentTouch while the
        // press is delivered; RequireReceiver makes a missing OnPress handler an error instead of
        // a silent no-op.
        UICamera.currentTouchID = 0;
        UICamera.currentTouch = UICamera.GetTouch(0);
        go.SendMessage("OnPress", pressed, SendMessageOptions.RequireReceiver);
    }

    static void Drag(GameObject go, float dx, float dy)
    {
        // The delta reaches OnDrag as one Vector2; tests send Touch first so that the object is
        // held.
        go.SendMessage("OnDrag", new Vector2(dx, dy), SendMessageOptions.RequireReceiver);
    }

    static void Hit(GameObject trigger, GameObject other)
    {
        // Enters the trigger as physics would; the other object needs a Collider, or the handler
        // receives null.
        trigger.SendMessage("OnTriggerEnter", other.GetComponent<Collider>(), SendMessageOptions.RequireReceiver);
    }

    static GameObject Emitter(string name)
    {
        // A bare legacy ParticleEmitter, whose emit flag the tests read to see whether an effect
        // has started.
        GameObject go = new GameObject(name);
        go.AddComponent<ParticleEmitter>();
        return go;
    }

    // What the ArrowHead prefabs give a 3D arrow prompt.
    static void GiveArrowArt(ArrowsPrompt3D arrow)
    {
        GameObject head = new GameObject("ArrowHead");
        head.AddComponent<MeshRenderer>().material = new Material(null);
        Set(arrow, "mArrowHead", head);
        Set(arrow, "mParticle", Emitter("ArrowHead").AddComponent<ParticleControl>());
    }

    static void Paths(params string[] paths)
    {
        // Each path object gets an HOPath with no points set.
        foreach (string path in paths) Make(path).AddComponent<Holoville.HOTween.Path.HOPath>();
    }

    [Fact]
    public void P001HoldingTheBreakerOverAPileDropsOnePieceAfterOneAndAHalfSecondsAndBreaksThePileAfterThreeAndWithBothBrokenThePiecesCanBeDragged()
    {
        // The camera stands at z -115 and looks along +z toward the two piles at z -98.
        MakeCameras(-8, 1, -115);
        foreach (string n in new[] { "StonePlacePos", "CrushStonePos", "CleanPos", "SC_BU_House_14_01", "SC_BU_House_14_02", "FireManPos", "MoveStonePos", "CamStartPos" })
            Make("Art/" + n);
        for (int i = 1; i <= 11; i++) Painted("Art/Rock/" + i);
        // Pile 1's centre and its three pieces share (-8, 1, -98); pile 2's centre is at x -30.
        Make("hinderStoneAll01/center", -8, 1, -98);
        Make("hinderStoneAll02/center", -30, 1, -98);
        for (int i = 1; i <= 3; i++)
        {
            Make("hinderStoneAll01/0" + i, -8, 1, -98);
            Make("hinderStoneAll02/0" + i, -10, 1, -98);
            Make("fireManPos01/P0" + i);
            Make("StonePos/0" + i);
            Make("StonePos/0" + (i + 3));
        }
        Make("Missions_01/CH_Worker01"); Make("Missions_01/CH_Worker02");
        Make("fireManPos02/P01"); Make("fireManPos02/P02");
        // The breaker starts at z -123, behind the camera, and slides in.
        GameObject machine = Make("Art/machineStone", -6.5f, 1, -123);
        machine.AddComponent<DragItem>();
        Clips(machine, "open");
        P001Scene scene = new GameObject("PBase").AddComponent<P001Scene>();
        // The crush effect is given before the first frame, so the scene has one to switch on.
        scene.crushStoneEffect = Emitter("crush").GetComponent<ParticleEmitter>();
        Run(Frame);
        GiveArrowArt(Get<ArrowsPrompt3D>(scene, "mArrowPrompt3D01"));
        GiveArrowArt(Get<ArrowsPrompt3D>(scene, "mArrowPrompt3D02"));

        Run(2.2f);   // the breaker has slid in to z -103, where the camera sees it 83 px beside pile 1
        // Pressed and dragged over pile 1, then held: after 2 s, past the 1.5 s mark, one piece
        // has dropped and the pile still counts as whole.
        Touch(machine, true);
        Drag(machine, 0, 1);
        Run(2f);
        Assert.True(scene.crushStoneEffect.emit);
        // A piece drops when its Rigidbody becomes non-kinematic; piece 02 stays held.
        Assert.False(GameObject.Find("hinderStoneAll01/01").GetComponent<Rigidbody>().isKinematic);
        Assert.True(GameObject.Find("hinderStoneAll01/02").GetComponent<Rigidbody>().isKinematic);
        Assert.Equal(0, scene.stoneCount);

        Run(1.2f);   // the pile breaks
        // The extra 1.2 s makes 3.2 s over the pile, past the 3 s mark: the count rises and the
        // last piece drops, while pile 2 is still held.
        Assert.Equal(1, scene.stoneCount);
        Assert.False(GameObject.Find("hinderStoneAll01/03").GetComponent<Rigidbody>().isKinematic);
        Assert.True(GameObject.Find("hinderStoneAll02/01").GetComponent<Rigidbody>().isKinematic);

        machine.transform.position = new Vector3(-23.5f, 1, -103);   // the player drags it over pile 2 (put there: raycasts hit nothing here)
        Drag(machine, 0, 1);
        // 3.2 s over pile 2 is past its 3 s mark, so the second pile breaks.
        Run(3.2f);
        Assert.Equal(2, scene.stoneCount);
        Run(3f);   // the breaker leaves and the camera moves to the pieces
        Assert.False(machine.activeSelf);
        // With both piles broken, the pieces' DragItems are switched on.
        Assert.True(GameObject.Find("hinderStoneAll02/03").GetComponent<DragItem>().enabled);
    }

    [Fact]
    public void P002ThreeSecondsOfSawingInEachCutZoneCutsTheTreeTwiceAndThenFreesThePartsToDragToTheirPlaces()
    {
        MakeCameras(-8, 1, -115);
        P002Scene scene = new GameObject("PBase").AddComponent<P002Scene>();
        // The cut effect is given before the scene starts.
        scene.treeCutEffect = Emitter("cut").GetComponent<ParticleEmitter>();
        foreach (string n in new[] { "CleanPos", "FireManPos", "MoveCutTreePos" }) Make("Art/" + n);
        Make("Art/CamEndPos", 0, 2, -100);
        Painted("Art/Tips01"); Painted("Art/Tips02");
        Paths("Art/HeroToCenterPath");
        GameObject saw = Make("Art/Saw", -8, 1, -120);
        saw.AddComponent<BoxCollider>();
        saw.AddComponent<DragItem>();
        // Make returns the same inner Saw object both times, so its collider and its clip sit
        // together.
        Make("Art/Saw/Saw").AddComponent<BoxCollider>();
        Clips(Make("Art/Saw/Saw"), "Take 001");
        Make("TreePlacePos/Center", -8, 1, -98);
        Make("Mission_02/CH_Worker01"); Make("Mission_02/CH_Worker02");
        for (int i = 1; i <= 3; i++)
        {
            Make("TreePlacePos/P0" + i);
            // The three tree parts start together at the tree's centre, each with a Rigidbody that
            // the cuts make non-kinematic.
            Make("Mission_02/hinderTreePart" + i, -8, 1, -98).AddComponent<Rigidbody>();
        }
        GameObject zone1 = Make("CutTree_01"), zone2 = Make("CutTree_02");
        zone1.AddComponent<P002Trigger>();
        zone2.AddComponent<P002Trigger>();

        Run(1.2f);
        Touch(saw, true);
        // The held saw enters zone 1; 2.8 s later, short of the three seconds needed, no cut is
        // counted.
        Hit(zone1, saw);
        Run(2.8f);
        Assert.Equal(0, scene.CutNum);
        for (int i = 0; i < 8; i++) zone1.SendMessage("FixedUpdate", SendMessageOptions.RequireReceiver);   // a slow frame: several physics steps before it ends
        // After the extra physics steps and 0.8 s more, the first cut is counted.
        Run(0.8f);
        Assert.Equal(1, scene.CutNum);
        // Unity's overloaded == makes a destroyed object equal null, so this checks that the zone
        // was destroyed.
        Assert.True(zone1 == null);
        // Cut 1 frees part 1 only; part 2 is still kinematic.
        Assert.False(GameObject.Find("hinderTreePart1").GetComponent<Rigidbody>().isKinematic);
        Assert.True(GameObject.Find("hinderTreePart2").GetComponent<Rigidbody>().isKinematic);

        Hit(zone2, saw);
        // 3.6 s in zone 2, past the 3 s mark, gives the second cut and frees parts 2 and 3.
        Run(3.6f);
        Assert.Equal(2, scene.CutNum);
        Assert.False(GameObject.Find("hinderTreePart3").GetComponent<Rigidbody>().isKinematic);
        Assert.False(GameObject.Find("hinderTreePart2").GetComponent<Rigidbody>().isKinematic);
        Run(1f);
        // A second later the saw can no longer be dragged, and the parts cannot be dragged yet.
        Assert.False(saw.GetComponent<DragItem>().enabled);
        Assert.False(GameObject.Find("hinderTreePart2").GetComponent<DragItem>().enabled);
        Run(4f);   // the saw leaves, then the camera moves to the parts
        Assert.True(GameObject.Find("hinderTreePart2").GetComponent<DragItem>().enabled);

        for (int i = 1; i <= 3; i++)
        {   // each part dragged right, onto the place for the parts
            Touch(GameObject.Find("hinderTreePart" + i), true);
            Drag(GameObject.Find("hinderTreePart" + i), 1, 0);
        }
        Run(3.2f);   // the parts fly to their slots; the last one ends the game and the camera goes to the workers
        Assert.StartsWith("P0", GameObject.Find("hinderTreePart2").transform.parent.name);
        // The camera is expected one unit short of CamEndPos (0, 2, -100) along z.
        Assert.Equal(new Vector3(0, 2, -101), Camera.main.transform.position);
    }

    // The scene starts, the ladder slides in and is dropped on its trigger (P004 too).
    static GameObject PlaceLadder(P003Scene scene)
    {
        Make("Collider/LadderTrigger").AddComponent<P003Trigger>();
        // Find by name reaches the Art/ladder that MakeLadderScene made, so that must run first.
        GameObject ladder = GameObject.Find("ladder");
        Run(Frame);
        GiveArrowArt(Get<ArrowsPrompt3D>(scene, "mArrowPrompt3D"));
        // The clips go on the scene's fireMan field, which is filled during its first frame, hence
        // after Run(Frame).
        Clips(Get<GameObject>(scene, "fireMan"), "Walk", "Idle", "cclimb_001", "cclimb_002", "cclimb_003", "Handup02");   // the rescuer's model
        Run(1.2f);
        // After 1.2 s the ladder has slid from z 140 to 125.
        Assert.Equal(new Vector3(6, 3, 125), ladder.transform.position);
        Touch(ladder, true);
        Hit(GameObject.Find("LadderTrigger"), ladder);
        // Dropping the ladder on the trigger means pressing it, entering LadderTrigger, then
        // releasing it.
        Touch(ladder, false);
        return ladder;
    }

    // The objects P003Scene.InitPath and InitFireMan find (P004 too).
    static void MakeLadderScene()
    {
        // The camera stands at (6, 3, 100); the ladder starts at z 140 and its place is at z 120.
        MakeCameras(6, 3, 100);
        foreach (string n in new[] { "CamEndPos", "CamOperatingPos", "CH_Bunny", "FireManPos", "FireManDownPos", "PlayerCar" }) Make("Art/" + n);
        Make("Art/CamLadderPos", 6, 3, 105);
        Paths("Art/RightPath", "Art/UpPath", "Art/ToPath");
        GameObject ladder = Make("Art/ladder", 6, 3, 140);
        ladder.AddComponent<BoxCollider>();
        // DragObject and a BoxCollider make the ladder draggable.
        ladder.AddComponent<DragObject>();
        Make("Art/ladder_02");
        Make("Collider/LadderTrigger/PlaceLadderPos", 6, 3, 120);
    }

    [Fact]
    public void P003TheLadderTriggerSnapsTheLadderInPlaceAnUpwardSwipeThenRaisesTheSecondLadderAndTheFourthVineCutFreesTheKite()
    {
        P003Scene scene = new GameObject("PBase").AddComponent<P003Scene>();
        // The collider is given before the first frame; the test later expects it moved to (0, 0,
        // 20).
        scene.DragObjectCollider = Make("DragObjectCollider");
        MakeLadderScene();
        Animator kite = Make("Art/kite/kite").AddComponent<Animator>();
        Painted("Art/kite/Tip");
        GameObject scissors = Make("Art/scissors");
        scissors.AddComponent<DragObject>();
        scissors.AddComponent<BoxCollider>();
        Make("Art/KiteDownPos");
        for (int i = 1; i <= 4; i++)
        {
            Make("timbo/timbo_0" + i).AddComponent<MeshCollider>();
            // Each vine has a MeshCollider and a P003Trigger that the scissors enter.
            Make("timbo/timbo_0" + i).AddComponent<P003Trigger>();
        }
        GameObject ladder = PlaceLadder(scene);
        Run(2.5f);
        // After 2.5 s the ladder stands on PlaceLadderPos, the trigger is gone, and the camera is
        // one unit short of CamLadderPos at z 105.
        Assert.Equal(new Vector3(6, 3, 120), ladder.transform.position);
        Assert.Equal(new Vector3(0, 0, 20), scene.DragObjectCollider.transform.position);
        Assert.Equal(new Vector3(6, 3, 104), Camera.main.transform.position);
        Assert.Null(GameObject.Find("LadderTrigger"));

        Touch(ladder, true);
        Drag(ladder, 0, 60);
        // One upward drag of 60 is not enough: the second ladder has not moved.
        Assert.Equal(Vector3.zero, GameObject.Find("ladder_02").transform.localPosition);
        Drag(ladder, 0, 60);
        // The expected rise is 2.237 times the ladder's height scale, which is 2.237 at scale 1.
        float rise = ladder.transform.localScale.y * 2.237f;
        Run(2.1f);
        Assert.Equal(new Vector3(0, rise, 0), GameObject.Find("ladder_02").transform.localPosition);

        Run(10.8f);   // the rescuer walks in and climbs, the camera moves up and the scissors come in
        Assert.True(scissors.activeSelf);
        Touch(scissors, true);
        for (int i = 1; i <= 4; i++)
        {
            // The kite stays stopped, at speed 0, until the fourth cut.
            Assert.Equal(0f, kite.speed);
            Hit(GameObject.Find("timbo_0" + i), scissors);
            Assert.NotNull(GameObject.Find("timbo_0" + i).GetComponent<Rigidbody>());   // the cut piece falls
            Run(0.6f);   // the vines' colliders are back on, but for the cut piece's
            Assert.False(GameObject.Find("timbo_0" + i).GetComponent<MeshCollider>().enabled);
        }
        Run(0.5f);
        Assert.Equal(1f, kite.speed);   // the fourth cut lets the kite down
    }

    [Fact]
    public void P004TheCatLetsItselfBeStrokedFreeOnlyAfterEatingThreePiecesAndThenRidesDownWithTheRescuer()
    {
        P004Scene scene = new GameObject("PBase").AddComponent<P004Scene>();
        scene.DragObjectCollider = Make("DragObjectCollider");
        MakeLadderScene();
        Make("Art/tree", 0, 0, 1);
        GameObject cat = Make("Art/tree/mission_cat", 7.3f, 2.5f, 116);
        cat.AddComponent<DragItem>();
        Clips(cat, "Fear", "Eat_02", "Touch", "Jump_01", "Stay", "Jump_02", "Walk");
        Make("Art/tree/mission_cat/MouthPos", 7.3f, 2.6f, 115.5f);
        Make("Art/tree/mission_cat/CatLovePos");
        // Three pieces of food, each draggable, with a MeshCollider.
        GameObject[] food = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            food[i] = Make("Art/catFood/catFood_0" + (i + 1));
            food[i].AddComponent<MeshCollider>();
            food[i].AddComponent<DragItem>();
        }
        Make("Art/FireManPos/CatPos01"); Make("Art/FireManPos/CatPos02");
        Paths("Path/DownPath");
        Make("CatTrigger");
        PlaceLadder(scene);
        Run(11.5f);   // the rescuer climbs at once, the camera moves to the cat and the food tray comes in
        for (int i = 0; i < 3; i++)
        {
            if (i == 2)
            {   // two pieces eaten: stroking does nothing yet
                Touch(cat, true);
                // 120 frames of stroking, -3 each, do not free the cat while only two pieces are
                // eaten.
                for (int f = 0; f < 120; f++) { Drag(cat, -3, 0); Run(Frame); }
                Touch(cat, false);
                Run(0.5f);
                Assert.True(cat.GetComponent<DragItem>().enabled);
                Assert.NotNull(GameObject.Find("CatTrigger"));
            }
            Touch(food[i], true);
            // Each piece is dragged and released; 2.2 s later it is hidden, eaten.
            Drag(food[i], 5, 5);
            Touch(food[i], false);
            Run(2.2f);
            Assert.False(food[i].activeSelf);
        }
        // With the third piece eaten, CatTrigger is gone.
        Assert.Null(GameObject.Find("CatTrigger"));

        Touch(cat, true);
        // After 80 frames, -240 in all, the cat is still held; by 95 frames, -285, stroking has
        // freed it and its DragItem is off, so the stroke ends somewhere in between.
        for (int f = 0; f < 80; f++) { Drag(cat, -3, 0); Run(Frame); }
        Assert.True(cat.GetComponent<DragItem>().enabled);
        for (int f = 0; f < 15; f++) { Drag(cat, -3, 0); Run(Frame); }
        Assert.False(cat.GetComponent<DragItem>().enabled);
        Run(4f);
        // Four seconds later the cat hangs on the rescuer's CatPos01.
        Assert.Equal("CatPos01", cat.transform.parent.name);
        Assert.True(cat.transform.localPosition.magnitude < 0.001f);   // it was moved onto the rescuer's hand
    }

    [Fact]
    public void P014BoxesFillTheSlotsInOrderOneAtATime()
    {
        MakeCameras(0, 0, -10);
        foreach (string n in new[] { "PlayerEndPos", "Inflator_1", "SceneCollider/InflatorDragCollider", "InflatorLeft", "InflatorRight",
                                     "CameraPos2", "CameraPosLeft", "CameraPosRight", "BoxDragCollider", "RecoverPosition", "ClearEffect" })
            Make(n);
        Make("Art/PlayerPos"); Make("Art/Driver"); Make("Art/Truck/right"); Make("Art/Truck/left");
        // The truck's pump clips, one for each side.
        Clips(GameObject.Find("Truck"), "Pump_right", "Pump_left");
        GameObject inflator = Make("inflator", 2.6f, 0, 0);   // it slides in to InflatorRight
        inflator.AddComponent<BoxCollider>();
        Make("CameraPos1", 0, 0, -10);
        Paths("DriverPath");
        // Box0 and Box1 are the two slots, 4 apart at z 10.
        Painted("BoxPlacedPoints/Box0", 0, 0, 10);
        Painted("BoxPlacedPoints/Box1", 4, 0, 10);
        GameObject a = Make("BoxPoint/A", 0, 0, 0), b = Make("BoxPoint/B", 2, 0, 0);   // as the camera sees them, on Box0 and on Box1
        foreach (GameObject box in new[] { a, b })
        {
            box.AddComponent<Rigidbody>();
            box.AddComponent<BoxCollider>();
        }
        P014Scene scene = new GameObject("PBase").AddComponent<P014Scene>();
        Run(Frame);
        GiveArrowArt(Get<ArrowsPrompt3D>(scene, "mArrowPrompt3D"));
        Run(1.2f);   // the pump slides in
        Touch(inflator, true);
        Drag(inflator, 1, 0);
        Run(6.5f);   // it pumps the right, then the left tyre (the blank clips end at once) and leaves; the boxes become draggable

        // B is dragged first toward Box1 while Box0 is still empty: it is refused and keeps its
        // Rigidbody.
        Touch(b, true);
        Drag(b, 1, 0);
        Touch(b, false);
        Assert.NotNull(b.GetComponent<Rigidbody>());
        Run(0.3f);

        // Then A and B in turn, each given 0.3 s to settle.
        foreach (GameObject box in new[] { a, b })
        {
            Touch(box, true);
            Drag(box, 1, 0);
            Touch(box, false);
            Run(0.3f);
        }
        Run(0.5f);
        // Each box ends on its slot; a placed box loses its Rigidbody and has its collider
        // switched off.
        Assert.Equal(new Vector3(0, 0, 10), a.transform.position);
        Assert.Equal(new Vector3(4, 0, 10), b.transform.position);
        Assert.Null(b.GetComponent<Rigidbody>());
        Assert.False(b.GetComponent<BoxCollider>().enabled);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void AFinishedMiniGameAddsItsHeartsCompletesTheMissionAndGoesBackToMain(bool fromMission)
    {
        GameManager mgr = Singleton<GameManager>.Instance;
        // The singleton keeps missions across tests, and the loading flag is static, so both are
        // reset first.
        mgr.ClearMissions();
        PBase.IsLoading = false;
        // The count starts at five hearts, so the reward shows up in it.
        Singleton<UserData>.Instance.SetValue("HeartCount", 5);
        if (fromMission)
        {   // in Main: the mission's object is entered, then Main is left for the mini-game
            MissionP001 mission = new GameObject("P001_mission").AddComponent<MissionP001>();
            mgr.LoadMissions();
            mission.State = MissionState.Opened;
            mgr.Car = new GameObject("PlayerCar").AddComponent<PlayerCar>();
            mgr.EnterMiniGameFormMission(mission);
            // Main is left for P001 as the mission would leave it.
            Application.LoadLevel("P001");
        }

        MakeCameras(0, 0, 0);
        P001Scene scene = new GameObject("PBase").AddComponent<P001Scene>();
        // The method is a non-public instance member, hence the binding flags; without them
        // GetMethod returns null and Invoke would fail.
        typeof(PBase).GetMethod("AutoInitEventMask", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(scene, null);
        // The heart panel is wired by hand with its widget and label.
        GameObject heart = Make("UI Root/Screen_Top/HeartPanel");   // the Heart prefab
        HeartPanel panel = heart.AddComponent<HeartPanel>();
        panel.Widget = heart.AddComponent<UIWidget>();
        panel.Label = Make("UI Root/Screen_Top/HeartPanel/Label").AddComponent<UILabel>();
        Set(scene, "mHeartPanel", panel);
        Run(0.4f);

        // CompleteGame runs after 0.5 s, as a finished game would call it.
        scene.Invoke("CompleteGame", 0.5f);
        Run(0.5f);
        // 5 + 3 = 8: P001 pays three hearts, whether or not it was reached from a mission.
        Assert.Equal(8, HeartPanel.GetHeartCount());
        // The current mission is cleared in both cases.
        Assert.Equal(string.Empty, mgr.CurrentMissionId);
        Assert.True(GameObject.Find("Event Mask") != null, "touches are locked");
        // Loading has not begun yet; it starts after the heart panel fades in.
        Assert.False(PBase.IsLoading);
        if (fromMission) Assert.Equal(MissionState.Completed, mgr.QueryMissionInstance("P001_mission").State);

        Run(0.4f);   // the heart panel fades in, then the game goes back to Main
        Assert.Equal(1f, panel.Widget.alpha);
        Assert.True(PBase.IsLoading);
        // The next scene is read from LoadingScene's non-public static field ToNextScene.
        Assert.Equal("Main", typeof(LoadingScene).GetField("ToNextScene", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null));
        // The loading flag is static, so it is cleared for the tests that follow, which share one
        // process.
        PBase.IsLoading = false;
    }
}
