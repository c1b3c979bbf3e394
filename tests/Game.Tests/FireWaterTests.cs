// J18-J21, J27, J28: water puts fires out (P005 city fire, P009 forest fire, P011 practice), oil and water fill tanks (P007, P010, P012).
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using UnityEngine;
using Xunit;

public class FireWaterTests : SceneTest
{
    static FireController Fire(GameObject fire) { return fire.GetComponent<FireController>(); }

    [Fact]
    public void P005FiresGoOutAfterFifteenSecondsOfWaterAndTheLastOneEndsTheGameTwoSecondsLater()
    {
        foreach (string path in new[] { "Art/PlayerCar/WaterPos", "Art/CarSaveStage/Pos01", "Art/CarSaveStage/Pos02" }) Make(path);
        List<GameObject> people = new List<GameObject>();
        for (int i = 1; i <= 9; i++)
        {
            Make("FirePos/Pos0" + i);
            Make("NeedHelpPerson/Pos0" + i);
            if (i <= 4) Make("Art/CarSaveStage/Trigger0" + i);
            people.Add(new GameObject("NeedHelpMan0" + i));
        }
        P005Scene scene = new GameObject("P005").AddComponent<P005Scene>();
        Run(Frame);   // its set-up makes the gun, then stops at the people's art (their clothes)
        TrainingRig.Finishable(scene, 0);
        FlushingController gun = Get<FlushingController>(scene, "mFlushingController");
        ParticleSystem water = gun.GetComponent<ParticleSystem>();
        List<GameObject> slots = Get<List<GameObject>>(scene, "firePos");
        int allOut = 0;
        gun.OnAllFireFightingCompleted += () => allOut++;

        Call(scene, "InitAllFire");
        Assert.True(gun.allFire.TrueForAll(f => !f.activeSelf && f.transform.parent == slots[gun.allFire.IndexOf(f)].transform));
        Call(scene, "RandomExchangeFireAndPerson", 2, gun.allFire, people, 4);   // of four chosen slots each is a fire
        Call(scene, "RandomExchangeFireAndPerson", 6, gun.allFire, people, 4);
        Assert.Equal(2, gun.currFireCount);
        GameObject a = gun.allFire[2], b = gun.allFire[6], unlit = gun.allFire[0];
        water.Play();

        TrainingRig.Water(gun, 14.9f, a, b, unlit);
        Assert.True(Fire(a).particleEmitters[0].emit && Fire(b).particleEmitters[0].emit);
        TrainingRig.Water(gun, 0.2f, a, b, unlit);
        Assert.False(Fire(a).particleEmitters[0].emit || Fire(b).particleEmitters[0].emit || Fire(b).mLight.enabled);
        Assert.False(a.GetComponent<BoxCollider>().enabled || b.GetComponent<BoxCollider>().enabled);
        Assert.True(Fire(unlit).particleEmitters[0].emit);   // an unlit slot takes no water
        Assert.Equal(1, allOut);
        Assert.False(water.isPlaying);

        TrainingRig.Water(gun, 1.6f, a, b);
        Assert.Equal(1, allOut);
        Assert.Equal(0, HeartPanel.GetHeartCount());
        Run(0.3f);
        Assert.Equal(5, HeartPanel.GetHeartCount());   // P005's reward, then back to Main
        Run(0.4f);
        Assert.True(PBase.IsLoading);
        PBase.IsLoading = false;
    }

    [Fact]
    public void P005APersonSavedWhenTheStageLinesUpIsNotSavedAgainByTheHandButton()
    {
        foreach (string path in new[] { "Art/PlayerCar/WaterPos", "Art/CarSaveStage/Pos01", "Art/CarSaveStage/Pos02" }) Make(path);
        for (int i = 1; i <= 4; i++) Make("Art/CarSaveStage/Trigger0" + i);
        GameObject person = Make("NeedHelpPerson/Pos01/NeedHelpMan01"), hand = Make("handPole03"), fireMan = Make("FireMan");
        foreach (GameObject go in new[] { Make("Art/CarSaveStage/Trigger"), hand }) go.AddComponent<MeshRenderer>().material = new Material(null);
        P005Scene scene = new GameObject("P005").AddComponent<P005Scene>();
        Run(Frame);   // its set-up stops at the people's art; the rest is what it and its handle prefab would give
        GameTargetPanel targets = Make("UI Root/Screen_Top/GameTargetPanel").AddComponent<GameTargetPanel>();
        Child(targets.gameObject, "background").AddComponent<UISprite>();
        targets.Refresh(2, "MissionIcon_P013");
        person.AddComponent<Entity>();
        person.AddComponent<BoxCollider>();
        Child(person, "Locator01");   // where its mood box sits
        Set(scene, "mGameTargetPanel", targets);
        Set(scene, "mHandDragObject", Make("HandDragObject").AddComponent<DragItem>());
        Set(scene, "handBtn", hand);
        Set(scene, "fireMan", fireMan.AddComponent<Entity>().gameObject);
        Set(scene, "currSavePerson", person);
        Set(scene, "currPersonCount", 2);

        Set(scene, "bInTrigger", true);   // the four trigger rays on the person (raycasts hit nothing here)
        Call(scene, "TouchSaveEveryPersonBegin", person);   // FindAllTarget saves at once
        Call(scene, "TouchHandSavePerson", hand.AddComponent<DragItem>());   // then the hand button is clicked
        Assert.Equal(1, Get<int>(scene, "currPersonCount"));
        Assert.Equal(1, targets.TargetCount);
    }

    [Fact]
    public void P009LightsFourOfSixBigFiresThatTakeTwentySecondsAndTheLastOneOutLightsTheSmallOnes()
    {
        foreach (string path in new[] { "Art/PlayerCar/WaterPos", "Art/forest_ex/WaterPos", "Art/FireDonePos" }) Make(path);
        Make("Art/forest_ex").AddComponent<DragItem>();
        for (int i = 1; i <= 6; i++)
        {
            Make("BigFire/Pos0" + i);
            Make("SmallFire/Pos0" + i);
        }
        P009Scene scene = new GameObject("P009").AddComponent<P009Scene>();
        Run(Frame);   // its set-up makes both guns and their fires, then stops at the viewers' art (their clothes)
        FlushingController big = Get<FlushingController>(scene, "mBigFireController"), small = Get<FlushingController>(scene, "mSmallFireController");
        int smallOut = 0;
        small.OnSingleFireFightingCompleted += f => smallOut++;

        TrainingRig.Water(small, 12f, small.allFire.ToArray());
        Assert.Equal(0, smallOut);   // their colliders wait for the camera to reach them
        Assert.False(small.allFire.Exists(f => Fire(f).particleEmitters[0].emit));

        List<GameObject> lit = big.allFire.FindAll(f => f.activeSelf);
        Assert.Equal(4, lit.Count);
        Assert.Equal(4, big.currFireCount);
        big.GetComponent<ParticleSystem>().Play();   // as the camera's fly-in ends
        TrainingRig.Water(big, 19.9f, lit.ToArray());
        Assert.True(Fire(lit[0]).particleEmitters[0].emit);
        TrainingRig.Water(big, 0.2f, lit.ToArray());
        Assert.False(Fire(lit[0]).particleEmitters[0].emit);
        Assert.False(lit[0].GetComponent<BoxCollider>().enabled);   // P009 takes it out of reach
        Assert.True(small.allFire.TrueForAll(f => Fire(f).particleEmitters[0].emit));
        Assert.False(big.GetComponent<ParticleSystem>().isPlaying);
    }

    // P011 with its buckets and gun, started.
    static P011Scene P011()
    {
        P011Scene scene = new GameObject("P011").AddComponent<P011Scene>();
        TrainingRig.Training(scene, "P011");
        Make("Screen_Bottom/FireMan").AddComponent<Entity>();
        foreach (string path in new[] { "Screen_BottomRight/FireManPos", "fireGun_head", "GunControlObj" }) Make(path);
        foreach (string part in new[] { "/Top", "/Bottom" })
            for (int i = 1; i <= 6; i++)
            {
                Make("PersonPos/Pos0" + i + part);
                Make("P0" + i + part);
                Make("P0" + i + "/fireBucket");
            }
        Run(Frame);   // its set-up stops at the start panel (a UI prefab) before InitAll
        Call(scene, "InitOthers");
        Call(scene, "InitWaterGun");
        Call(scene, "InitAllFire");
        scene.gameObject.SendMessage("OnGameStart", SendMessageOptions.RequireReceiver);   // hooks the gun's events
        return scene;
    }

    [Fact]
    public void P011PuttingOutABucketCountsATargetAndWaterOnAPersonTakesOneBack()
    {
        P011Scene scene = P011();
        GameTargetPanel targets = Get<GameTargetPanel>(scene, "mGameTargetPanel");
        FlushingController gun = Get<FlushingController>(scene, "mFlushingController");
        GameObject person = Make("PersonPos/Pos01/Person01"), wall = Make("Wall");
        person.AddComponent<Entity>();
        person.AddComponent<BoxCollider>();
        wall.AddComponent<BoxCollider>();
        UISprite icon = TrainingRig.LastIcon(targets);

        TrainingRig.Water(gun, 9.9f, gun.allFire[0], wall);
        Assert.Equal(1f, icon.alpha);
        TrainingRig.Water(gun, 0.2f, gun.allFire[0]);
        Run(0.6f);
        Assert.Equal(0f, icon.alpha);   // a target done

        TrainingRig.Water(gun, Frame, wall);
        Assert.Equal(5, targets.TargetCount);
        TrainingRig.Water(gun, Frame, person);
        Assert.Equal(6, targets.TargetCount);
        Run(0.6f);
        Assert.Equal(1f, icon.alpha);
    }

    [Fact]
    public void P011AFireOutOrAPersonHitWhileItsSlotWaitsGoesOnInOneCycle()
    {
        P011Scene scene = P011();
        FlushingController gun = Get<FlushingController>(scene, "mFlushingController");
        Call(scene, "InitAllPerson");   // after the start, whose random cycles found no people: only the two below run
        List<GameObject> people = Get<List<GameObject>>(scene, "allPerson"), buckets = Get<List<GameObject>>(scene, "firePos");
        GameObject fire = gun.allFire[0], person = people[1];
        person.AddComponent<BoxCollider>();
        Animation model = person.AddComponent<Animation>();
        foreach (string clip in new[] { "Hitme01", "Hitme02", "Hitme03", "Idle", "Wateron" }) model.AddClip(new AnimationClip(), clip);
        TrainingRig.Water(gun, 5f, fire);   // half of its water, as from an earlier turn up
        scene.StartCoroutine((IEnumerator)Call(scene, "ShowFireBucket", buckets[0], people[0], 6f));
        scene.StartCoroutine((IEnumerator)Call(scene, "ShowPerson", buckets[1], person, 6f));

        Run(2f);   // both are up: the bucket waits 6 s, the person 5 s
        TrainingRig.Water(gun, 4.5f, fire);
        TrainingRig.Water(gun, Frame, fire, person);   // the person is hit and goes down
        TrainingRig.Water(gun, 1f, fire);   // the fire goes out 1 s before its wait ends; the person's wait has ended
        Assert.Equal(1, HOTween.Kill(person.transform));
        Run(1f);
        Assert.Equal(1, HOTween.Kill(buckets[0].transform));   // one move down, not a second one from the wait
    }

    [Fact]
    public void P007OilFillsTheTankUntilItIsAboveTheLineThenStopsAndReportsOnce()
    {
        GameObject box = Make("fuelBox");
        Child(box, "point");
        LBFluidWave fluid = Child(box, "fluid").AddComponent<LBFluidWave>();
        P007OilBox oilBox = box.AddComponent<P007OilBox>();
        int full = 0;
        oilBox.OnPourCompleted += () => full++;
        Run(Frame);
        Assert.InRange(fluid.BaseHeight, 0.1f, 0.3f);
        Assert.False(fluid.gameObject.activeSelf);

        oilBox.Show();
        oilBox.Open();
        Run(Frame);
        ParticleSystem oil = oilBox.OilEffect;
        float start = fluid.BaseHeight;
        box.AddComponent<BoxCollider>();
        TrainingRig.Water(oil, 2f, box);
        Assert.Equal(start, fluid.BaseHeight);   // oil that misses the tank

        TrainingRig.Water(oil, 10f, fluid.gameObject);
        Assert.True(fluid.BaseHeight <= 2.5f);
        Assert.Equal(0, full);
        Assert.True(oil.isPlaying);
        TrainingRig.Water(oil, 4f, fluid.gameObject);
        Assert.True(fluid.BaseHeight > 2.5f);
        Assert.Equal(1, full);
        Assert.False(oil.isPlaying);
    }

    [Fact]
    public void P010TheOpenedTankFillsToItsLineThenClosesAndTheGameEnds()
    {
        foreach (string path in new[] { "UI Root/Duster/item", "UI Root/Shampoo/item" }) Make(path).AddComponent<DragItem>();
        foreach (string path in new[] { "Art/car_body", "Art/glass", "Art/car_stage", "CleanCollider", "Clean/nozzle", "Art/PlayerCar/body/Dirty/Dirty",
            "Art/CameraPosition", "Art/PlayerCar/body/car_ladder", "waterTank/waterTank_lid" }) Make(path);
        Make("Art/PlayerCar/body/Dirty/Watermark").AddComponent<MeshRenderer>().material = new Material(null);
        Make("Fill").AddComponent<BoxCollider>();
        Make("Fill/nozzle");
        GameObject pourCollider = Make("PourCollider"), tankCollider = Make("waterTank_Collider");
        LBFluidWave tank = Make("WaterEntity").AddComponent<LBFluidWave>();
        GameObject camera = Make("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        P010Scene scene = new GameObject("P010").AddComponent<P010Scene>();
        Run(Frame);
        TrainingRig.Finishable(scene, 0);
        ParticleSystem hose = Get<ParticleSystem>(GameObject.Find("Fill").GetComponent<P010PourPipeLine>(), "mParticle");
        Assert.Equal(0.1f, tank.BaseHeight);
        Assert.False(tankCollider.activeSelf);

        Call(scene, "PreparePour");   // after the duster
        Run(4.5f);
        Assert.True(tankCollider.activeSelf && pourCollider.activeSelf);
        Assert.Equal(0.3f, tank.BaseHeight);

        TrainingRig.Water(hose, 4.5f, tank.gameObject);
        Assert.InRange(tank.BaseHeight, 1f, 1.29f);
        TrainingRig.Water(hose, 1.5f, tank.gameObject);
        Assert.Equal(1.3f, tank.BaseHeight);
        Assert.Equal(0, HeartPanel.GetHeartCount());
        Run(3.5f);   // the hose goes, the lid and the tank close, the ladder turns back
        Assert.Equal(2, HeartPanel.GetHeartCount());
        PBase.IsLoading = false;
    }

    [Fact]
    public void P012WaterRaisesABucketToItsFullLineAndNoHigher()
    {
        P012Bucket bucket = P012Bucket.Generate(Make("PlacedPos/Pos1"));
        Run(Frame);   // its Start puts the bucket on the floor or on a conveyor at random, and a conveyor stops at its art (no animator)
        Set(bucket, "mIsConveyor", false);   // so this one stands on the floor
        GameObject art = Child(bucket.gameObject, "waterBucket");
        Set(bucket, "mBucket", art);
        LBFluidWave fluid = (LBFluidWave)Call(bucket, "AddFluidWave", art);
        Set(bucket, "mFluidWave", fluid);
        ParticleSystem gun = TrainingRig.Gun<ParticleSystem>("watergun2");

        TrainingRig.Water(gun, 1.5f, fluid.gameObject);
        Assert.InRange(fluid.BaseHeight, 0.2f, 0.29f);
        Assert.False(Get<bool>(bucket, "mIsCompleted"));
        TrainingRig.Water(gun, 1.5f, fluid.gameObject);
        Assert.Equal(0.3f, fluid.BaseHeight);
        Assert.True(Get<bool>(bucket, "mIsCompleted"));
    }
}
