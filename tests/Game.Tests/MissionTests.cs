// J08 (Stage/StagePerformer, missions found, entered, launched, saved and loaded, one at a time, the emergency one),
// J10 (a mission set back to Unopened), J23 (P015 animals crossing), J24 (MissionLock).
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static System.FormattableString;

public class MissionTests : SceneTest
{
    /// <summary>
    /// The manager is one shared instance across tests, so the constructor clears its missions and
    /// Dispose removes this test's handlers; otherwise a later test's events would land in this
    /// list.
    /// </summary>
    readonly GameManager gm = Singleton<GameManager>.Instance;
    /// <summary>
    /// Holds each enter, exit and launch as "enter Name", "exit Name" or "launch Name", in the
    /// order the manager raised them; tests compare the whole sequence.
    /// </summary>
    readonly List<string> events = new List<string>();

    public MissionTests()
    {
        // Clears missions kept by an earlier test and resets the purchase and store flags; the
        // barrier test depends on s_IsPurchasedAll starting false.
        gm.ClearMissions();
        gm.IsNeedReload = true;
        gm.OnMissionEnter += Entered;
        gm.OnMissionExit += Left;
        gm.OnMissionExcute += Launched;
        Common.s_IsPurchasedAll = false;
        Store.IsShowed = false;
    }

    public override void Dispose()
    {
        // The handlers must come off before base.Dispose, since the manager outlives this test
        // instance.
        gm.OnMissionEnter -= Entered;
        gm.OnMissionExit -= Left;
        gm.OnMissionExcute -= Launched;
        base.Dispose();
    }

    void Entered(Mission m) { events.Add("enter " + m.name); }
    void Left(Mission m) { events.Add("exit " + m.name); }
    void Launched(Mission m) { events.Add("launch " + m.name); }

    /// <summary>
    /// Moves the car at once, then runs 0.2 s (six frames of 1/30 s) so the missions react to the
    /// new position before the test asserts.
    /// </summary>
    static void Drive(PlayerCar car, float x, float z)
    {
        car.transform.position = new Vector3(x, 0, z);
        Run(0.2f);
    }

    /// <summary>
    /// Places a car on the z axis and makes it the manager's car, the one the mission states below
    /// respond to.
    /// </summary>
    PlayerCar CarAt(float z)
    {
        PlayerCar car = Town.Car(new Vector3(0, 0, z));
        gm.Car = car;
        return car;
    }

    /// <summary>
    /// A fire-station mission at x on the z = 0 line, with children named Character and CameraSign.
    /// </summary>
    static Mission Station(string name, float x)
    {
        return Town.Mission<MissionFireStation>(name, new Vector3(x, 0, 0), "Character", "CameraSign");
    }

    [Fact]
    public void AStageSwitchWaitsForTheNextUpdateLeavesTheOldStageFirstAndCountsTimeInTheStage()
    {
        List<string> log = new List<string>();
        StagePerformer performer = new StagePerformer();
        foreach (string name in new[] { "A", "B" })
        {
            performer.Add(name, s => log.Add(s.Name + " in from " + s.LastStage),
                s => log.Add(Invariant($"{s.Name} {s.TickTime}")), s => log.Add(s.Name + " out"));
        }
        // One 0.5 s frame: the ticks logged below grow by 0.5 per Update, 0.5 then 1, and restart
        // at 0.5 after A is entered again.
        EngineLoop.RunFrame(0.5f);

        // A request changes nothing until the next Update, which runs only A's entry; ticks begin
        // with the Update after that.
        performer.SetNextStage("A");
        Assert.Equal("None", performer.GetCurStage());
        performer.Update();
        performer.Update();
        performer.Update();
        // Two requests before one Update: only the last, B, counts, and that Update runs A's exit
        // before B's entry.
        performer.SetNextStage("A");
        performer.SetNextStage("B");
        performer.Update();
        performer.SetNextStage("A");
        performer.Update();
        performer.Update();
        // "None" runs A's exit and leaves the performer in no stage, with no entry logged.
        performer.SetNextStage("None");
        performer.Update();
        Assert.Equal(new[] { "A in from None", "A 0.5", "A 1", "A out", "B in from A", "B out", "A in from B", "A 0.5", "A out" }, log);
        Assert.Equal("None", performer.GetCurStage());
    }

    [Fact]
    public void AMissionOpensWhileTheCarIsFarIsEnteredAndLeftAsTheCarComesAndGoesAndLaunchesFromTrigger()
    {
        PlayerCar car = CarAt(60);
        Mission mission = Station("FireStation", 0);
        // At 60 the mission stays Unopened after loading; it opens only once the car has been far,
        // at 200 here.
        gm.LoadMissions();
        Run(0.2f);
        Assert.Equal(MissionState.Unopened, mission.State);

        Drive(car, 0, 200);
        Assert.Equal(MissionState.Opened, mission.State);
        // At 10 the car is near: Closing, current and entered; back at 60 it is exited and the
        // current id is cleared, so the near and far bounds lie between 10 and 60.
        Drive(car, 0, 10);
        Assert.Equal(MissionState.Closing, mission.State);
        Assert.Equal("FireStation", gm.CurrentMissionId);
        Drive(car, 0, 60);
        Assert.Equal(MissionState.Opened, mission.State);
        Assert.Equal(string.Empty, gm.CurrentMissionId);
        Drive(car, 0, 10);

        mission.State = MissionState.Trigger; // what MainScene.StopCar does
        Run(0.2f);
        Assert.Equal(MissionState.Idle, mission.State);
        // The launch from Trigger raises no exit, and the mission ends in Idle.
        Assert.Equal(new[] { "enter FireStation", "exit FireStation", "enter FireStation", "launch FireStation" }, events);
    }

    [Fact]
    public void SavedMissionsComeBackWithTheSceneAndACompletedOneOpensAgainOnlyOnceTheCarWasFar()
    {
        // Starting at 200 opens both stations at once; driving to 10 brings only A near, since B
        // at x 60 is about 61 away.
        PlayerCar car = CarAt(200);
        Mission played = Station("A", 0);
        Station("B", 60);
        gm.LoadMissions();
        Run(0.2f);
        Drive(car, 0, 10);
        played.State = MissionState.Trigger;
        Run(0.2f);
        gm.EnterMiniGameFormMission(played);

        // The mini-game marks the saved record itself, as PBase.CompleteGame does.
        gm.QueryMissionInstance(gm.CurrentMissionId).State = MissionState.Completed;
        gm.CurrentMissionId = string.Empty;
        // Loading the level drops the scene objects, so the car and both stations are built again;
        // the manager's saved records and car pose carry across.
        Application.LoadLevel("Main");
        car = CarAt(0);
        played = Station("A", 0);
        Mission other = Station("B", 60);
        // The car is rebuilt at 0 and ResetPlayerCarSRT moves it back to (0, 0, 10), where it
        // stood when the mini-game was entered.
        gm.ResetPlayerCarSRT();
        gm.LoadMissions();
        Run(0.2f);
        Assert.Equal(new Vector3(0, 0, 10), car.transform.position);
        Assert.Equal(MissionState.Completed, played.State);
        Assert.Equal(MissionState.Opened, other.State);
        // The completed A stays Completed at 60 and opens again only after the car reaches 200.
        Drive(car, 0, 60);
        Assert.Equal(MissionState.Completed, played.State);
        Drive(car, 0, 200);
        Assert.Equal(MissionState.Opened, played.State);
    }

    [Fact]
    public void ASecondMissionIsRefusedWhileOneIsCurrentAndGetsInOnceTheFirstIsSetBackToUnopened()
    {
        PlayerCar car = CarAt(200);
        Mission a = Station("A", 0), b = Station("B", 20);
        gm.LoadMissions();
        Run(0.2f);
        // At (10, 0, 0) the car is 10 from both stations, so the test takes whichever went Closing
        // as first and expects the other kept Opened.
        Drive(car, 10, 0);
        Mission first = a.State == MissionState.Closing ? a : b, second = first == a ? b : a;
        Assert.Equal(MissionState.Opened, second.State);
        Assert.Equal(first.name, gm.CurrentMissionId);

        // Setting the current mission back to Unopened exits it and frees the slot, so the second,
        // still near, is entered; the first stays Unopened although the car is near.
        first.State = MissionState.Unopened;
        Run(0.2f);
        Assert.Equal(MissionState.Unopened, first.State);
        Assert.Equal(MissionState.Closing, second.State);
        Assert.Equal(new[] { "enter " + first.name, "exit " + first.name, "enter " + second.name }, events);
    }

    [Fact]
    public void TheEmergencyMissionNeverOpensByItselfIsOpenedOnceAndAgainAfterItIsGivenUp()
    {
        PlayerCar car = CarAt(200);
        Mission fire = Town.Mission<MissionP005>("P005", Vector3.zero, "Character", "FireEffect", "CameraSign");
        GameObject flames = fire.transform.Find("FireEffect").gameObject;
        gm.LoadMissions();
        Run(0.2f);
        // Unlike the stations, this mission stays Unopened and its flames off even after the car
        // has been far.
        Drive(car, 0, 60);
        Drive(car, 0, 200);
        Assert.Equal(MissionState.Unopened, fire.State);
        Assert.False(flames.activeSelf);
        Assert.Null(gm.QueryOpenedUniquenessMission());

        // Only the first open returns the mission; a second call gets null while it is open.
        Assert.Same(fire, gm.OpenUniquenessMission());
        Assert.Null(gm.OpenUniquenessMission());
        Run(0.2f);
        Assert.True(flames.activeSelf);
        Drive(car, 0, 10);
        Assert.Equal(MissionState.Closing, fire.State);
        Assert.Same(fire, gm.QueryOpenedUniquenessMission());

        // Given up by being set Unopened, it hides its flames, is no longer reported as open and
        // can be opened again.
        fire.State = MissionState.Unopened;
        Run(0.2f);
        Assert.False(flames.activeSelf);
        Assert.Null(gm.QueryOpenedUniquenessMission());
        Assert.Same(fire, gm.OpenUniquenessMission());
    }

    [Fact]
    public void AnimalsCrossTheRoadWhenTheTruckStopsOnItThenTheTownGoesOn()
    {
        PlayerCar car = CarAt(200);
        Mission crossing = Town.Mission<MissionP015>("P015", Vector3.zero, "RoadCollider", "StartPos", "EndPos", "CharacterRoot");
        // A 40 by 4 by 6 box on the road child: stopping at z 1 below starts the crossing, while z
        // 40 only brings the mission to Closing.
        crossing.transform.Find("RoadCollider").gameObject.AddComponent<BoxCollider>().size = new Vector3(40, 4, 6);
        Town.Scene();
        SmoothCamera view = Camera.main.GetComponent<SmoothCamera>();
        Run(0.2f);
        GameObject.Find("Gearbox").GetComponent<Gearbox>().SetGears(1);
        Drive(car, 0, 40);
        Assert.Equal(MissionState.Closing, crossing.State);

        // The enter button moves it to Trigger and the car from gear 1 to 2, without pausing the
        // car, so the town keeps running.
        Town.Send(GameObject.Find("PBase").transform, "OnClickEnterGameButton");
        Run(0.2f);
        Assert.Equal(MissionState.Trigger, crossing.State);
        Assert.Equal(2, car.Gears);
        Assert.False(Town.IsPaused(car));

        // On the road the car is put in gear 0, the mission becomes current and the camera rises
        // to 16.
        Drive(car, 0, 1);
        Assert.Equal(MissionState.AnimalWalk, crossing.State);
        Assert.Equal("P015", gm.CurrentMissionId);
        Assert.Equal(0, car.Gears);
        Assert.Equal(16f, view.Height);
        // Within 6 s the crossing ends: Completed, current id cleared, gear back to 1 and camera
        // height back to 8.
        Run(6f);
        Assert.Equal(MissionState.Completed, crossing.State);
        Assert.Equal(string.Empty, gm.CurrentMissionId);
        Assert.Equal(1, car.Gears);
        Assert.Equal(8f, view.Height);
    }

    [Fact]
    public void TheRoadBarrierStaysLockedAndCallsTheStoreUntilTheGameIsBought()
    {
        PlayerCar car = CarAt(200);
        Mission barrier = Town.Mission<MissionLock>("Lock", Vector3.zero, "content");
        GameObject content = barrier.transform.Find("content").gameObject;
        gm.LoadMissions();
        Run(0.2f);
        Assert.Equal(MissionState.Opened, barrier.State);

        // The store prefab path in the captured console output shows the store was asked for when
        // the car came near.
        string log = Logged(() => Drive(car, 0, 5));
        Assert.Equal(MissionState.Closing, barrier.State);
        Assert.Contains("UI/Base/Prefabs/Store", log);
        Drive(car, 0, 50);
        Assert.Equal(MissionState.Opened, barrier.State);
        Assert.True(content.activeSelf);

        // Once bought, one run turns the barrier to UnLock and hides its content, with the car not
        // near.
        WJUtils.PurchasedInTests = true;
        Common.s_IsPurchasedAll = Common.IsInAppPurchased();
        Run(0.2f);
        Assert.Equal(MissionState.UnLock, barrier.State);
        Assert.False(content.activeSelf);
    }
}
