// J18-J21, J27, J28: water puts fires out (P005 city fire, P009 forest fire, P011 practice), oil and water fill tanks (P007, P010, P012).
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class FireWaterTests : SceneTest
{
    static FireController Fire(GameObject fire) { return fire.GetComponent<FireController>(); }

    [Fact]
    public void P005FiresGoOutAfterFifteenSecondsOfWaterAndTheLastOneEndsTheGameTwoSecondsLater()
    {
        P005Scene scene = new GameObject("P005").AddComponent<P005Scene>();
        Run(Frame);   // its set-up stops at the first missing art
        TrainingRig.Finishable(scene, 0);
        FlushingController gun = TrainingRig.Gun<FlushingController>("watergun");   // what InitWaterGun puts on the gun
        ParticleSystem water = gun.GetComponent<ParticleSystem>();
        Set(scene, "mWaterGun", water);
        Set(scene, "mFlushingController", gun);
        int allOut = 0;
        gun.OnAllFireFightingCompleted += () => allOut++;
        gun.OnAllFireFightingCompleted += () => scene.gameObject.SendMessage("OnFireFightingCompleted", SendMessageOptions.RequireReceiver);
        List<GameObject> slots = Get<List<GameObject>>(scene, "firePos"), people = new List<GameObject>();
        for (int i = 1; i <= 9; i++)
        {
            slots.Add(Make("FirePos/Pos0" + i));
            people.Add(new GameObject("NeedHelpMan0" + i));
        }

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
    public void P009LightsFourOfSixBigFiresThatTakeTwentySecondsAndKeepsTheSmallOnesOutOfReach()
    {
        P009Scene scene = new GameObject("P009").AddComponent<P009Scene>();
        Run(Frame);
        FlushingController big = TrainingRig.Gun<FlushingController>("watergun"), small = TrainingRig.Gun<FlushingController>("spray");
        Set(scene, "mBigFireController", big);
        Set(scene, "mSmallFireController", small);
        for (int i = 1; i <= 6; i++)
        {
            Make("BigFire/Pos0" + i);
            Make("SmallFire/Pos0" + i);
        }
        int smallOut = 0;
        small.OnSingleFireFightingCompleted += f => smallOut++;

        Call(scene, "InitBigFire");
        Call(scene, "InitSmallFire");
        List<GameObject> lit = big.allFire.FindAll(f => f.activeSelf);
        Assert.Equal(4, lit.Count);
        Assert.Equal(4, big.currFireCount);
        TrainingRig.Water(big, 19.9f, lit[0]);
        Assert.True(Fire(lit[0]).particleEmitters[0].emit);
        TrainingRig.Water(big, 0.2f, lit[0]);
        Assert.False(Fire(lit[0]).particleEmitters[0].emit);
        Assert.False(lit[0].GetComponent<BoxCollider>().enabled);   // P009 takes it out of reach

        TrainingRig.Water(small, 12f, small.allFire.ToArray());
        Assert.Equal(0, smallOut);   // their colliders wait for the camera to reach them
    }

    [Fact]
    public void P011PuttingOutABucketCountsATargetAndWaterOnAPersonTakesOneBack()
    {
        P011Scene scene = new GameObject("P011").AddComponent<P011Scene>();
        TrainingRig.Training(scene, "P011");
        GameTargetPanel targets = Get<GameTargetPanel>(scene, "mGameTargetPanel");
        Make("Screen_Bottom/FireMan").AddComponent<Entity>();
        Make("Screen_BottomRight/FireManPos");
        foreach (string part in new[] { "/Top", "/Bottom" })
            for (int i = 1; i <= 6; i++)
            {
                Make("PersonPos/Pos0" + i + part);
                Make("P0" + i + part);
                Make("P0" + i + "/fireBucket");
            }
        Run(Frame);
        FlushingController gun = TrainingRig.Gun<FlushingController>("watergun2");
        Set(scene, "mFlushingController", gun);
        Set(scene, "mWaterGunEffect", gun.GetComponent<ParticleSystem>());
        Call(scene, "InitOthers");
        Call(scene, "InitAllFire");
        scene.gameObject.SendMessage("OnGameStart", SendMessageOptions.RequireReceiver);   // hooks the gun's events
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

        Set(targets, "mValidCount", 5);   // where Complete leaves the count once its DragMedal burst (art) has loaded
        TrainingRig.Water(gun, Frame, wall);
        Assert.Equal(5, targets.TargetCount);
        TrainingRig.Water(gun, Frame, person);
        Assert.Equal(6, targets.TargetCount);
        Run(0.6f);
        Assert.Equal(1f, icon.alpha);
    }

    static ParticleSystem.CollisionEvent Hit(Collider collider)
    {
        object hit = new ParticleSystem.CollisionEvent();
        typeof(ParticleSystem.CollisionEvent).GetProperty("collider").SetValue(hit, collider);
        return (ParticleSystem.CollisionEvent)hit;
    }

    // While the oil plays, its particles hit a collider each frame, as its ParticleCollision reports them to the box.
    static void Pour(P007OilBox box, Collider onto, float seconds)
    {
        float end = Time.time + seconds;
        while (Time.time < end - 1e-4f)
        {
            if (box.OilEffect.isPlaying) box.gameObject.SendMessage("OnParCollision", Hit(onto), SendMessageOptions.RequireReceiver);
            EngineLoop.RunFrame(Frame);
        }
    }

    [Fact]
    public void P007OilFillsTheTankUntilItIsAboveTheLineThenStopsAndReportsOnce()
    {
        GameObject box = Make("fuelBox");
        Child(box, "point");
        LBFluidWave fluid = Child(box, "fluid").AddComponent<LBFluidWave>();
        P007OilBox oilBox = box.AddComponent<P007OilBox>();
        ParticleSystem oil = TrainingRig.Gun<ParticleCollision>("oil").GetComponent<ParticleSystem>();
        oilBox.OilEffect = oil;   // the oil its Start makes from a prefab
        int full = 0;
        oilBox.OnPourCompleted += () => full++;
        Run(Frame);
        Assert.InRange(fluid.BaseHeight, 0.1f, 0.3f);
        Assert.False(fluid.gameObject.activeSelf);

        oilBox.Show();
        oilBox.Open();
        Run(Frame);
        float start = fluid.BaseHeight;
        Pour(oilBox, box.AddComponent<BoxCollider>(), 2f);
        Assert.Equal(start, fluid.BaseHeight);   // oil that misses the tank

        Pour(oilBox, fluid.GetComponent<Collider>(), 10f);
        Assert.True(fluid.BaseHeight <= 2.5f);
        Assert.Equal(0, full);
        Assert.True(oil.isPlaying);
        Pour(oilBox, fluid.GetComponent<Collider>(), 4f);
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
        Set(GameObject.Find("Fill").GetComponent<P010PourPipeLine>(), "mParticle", TrainingRig.Gun<ParticleSystem>("watergun2"));
        Assert.Equal(0.1f, tank.BaseHeight);
        Assert.False(tankCollider.activeSelf);

        Call(scene, "PreparePour");   // after the duster
        Run(4.5f);
        Assert.True(tankCollider.activeSelf && pourCollider.activeSelf);
        Assert.Equal(0.3f, tank.BaseHeight);

        ParticleSystem hose = TrainingRig.Gun<ParticleSystem>("water");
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
        Run(Frame);   // its Start stops where the bucket prefab should come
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
