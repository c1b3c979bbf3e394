// J02 scene loading through the loading scene; J03 the Back key on each kind of page.
using UnityEngine;
using Xunit;

public class NavigationTests : SceneTest
{
    public NavigationTests()
    {
        // IsLoading is static and outlives a test; clearing it keeps an earlier test's unfinished
        // load from counting here.
        PBase.IsLoading = false;
    }

    // What the loading scene holds: a panel to fade and the LoadingScene script (the stand-in loads no scene file).
    static LoadingScene AddLoadingScene()
    {
        GameObject go = new GameObject("LoadingScene");
        // The LoadingScene script fades this panel's alpha, which the GotoScene test reads.
        go.AddComponent<UIPanel>();
        return go.AddComponent<LoadingScene>();
    }

    // A page on the smallest scene it needs: the UI root with its top anchor. Pages stop in Awake/Start (logged)
    // at their first UI prefab, a blank placeholder without its script; their Back handling runs all the same.
    static PBase StartPage(PageNumber page)
    {
        GameObject root = new GameObject("UI Root");
        GameObject top = new GameObject("Screen_Top");
        top.transform.parent = root.transform;
        top.AddComponent<UIAnchor>();
        GameObject go = new GameObject("PBase");
        // Any page other than the four named gets a P004Scene.
        PBase result = page == PageNumber.Home ? go.AddComponent<HomeScene>()
            : page == PageNumber.Choose ? go.AddComponent<ChooseScene>()
            : page == PageNumber.Main ? go.AddComponent<MainScene>()
            : page == PageNumber.P011 ? go.AddComponent<P011Scene>()
            : (PBase)go.AddComponent<P004Scene>();
        // One frame lets the page's Awake and Start run.
        Run(Frame);
        return result;
    }

    static void PressBack()
    {
        // Escape is released and exactly one frame runs, so the page handles the release once.
        Input.SetKeyUp(KeyCode.Escape);
        EngineLoop.RunFrame(Frame);
    }

    static string FinishLoading()
    {
        // Adds the LoadingScene object that carries out the pending load, waits up to 5 s for it
        // to finish and returns the level that was loaded.
        AddLoadingScene();
        Assert.True(RunUntil(() => !PBase.IsLoading, 5f));
        return Application.loadedLevelName;
    }

    [Fact]
    public void GotoSceneFadesInTheLoadingPanelThenLoadsTheTargetAndFadesOut()
    {
        GameObject old = new GameObject("Home");
        GameObject library = new GameObject("_LBLibraryUnity_");
        library.transform.parent = old.transform;

        // GotoScene sets IsLoading and detaches _LBLibraryUnity_ from its parent at once; the
        // later call for Choose, made while loading, does not replace Main.
        LoadingScene.GotoScene("Main");
        Assert.True(PBase.IsLoading);
        Assert.Null(library.transform.parent);
        LoadingScene.GotoScene("Choose");

        LoadingScene loading = AddLoadingScene();
        UIPanel panel = loading.GetComponent<UIPanel>();
        Assert.Equal(0f, panel.alpha);
        // Half a second in, the panel is partly faded and the old scene still exists.
        Run(0.5f);
        Assert.InRange(panel.alpha, 0.2f, 0.8f);
        Assert.True(old != null);

        // When LoadingBlankScene is loaded the panel is opaque and the old scene is gone; Main
        // follows, and loading lasts until the fade-out ends and the LoadingScene object is
        // destroyed.
        Assert.True(RunUntil(() => Application.loadedLevelName == "LoadingBlankScene", 1f));
        Assert.Equal(1f, panel.alpha);
        Assert.True(old == null);
        Assert.True(RunUntil(() => Application.loadedLevelName == "Main", 0.5f));
        Assert.True(PBase.IsLoading);

        Assert.True(RunUntil(() => !PBase.IsLoading, 2f));
        Assert.True(loading == null);
        Assert.Equal("Main", Application.loadedLevelName);
    }

    [Theory]
    [InlineData(PageNumber.Choose, "Home")]
    [InlineData(PageNumber.P011, "FireStation")]
    [InlineData(PageNumber.P004, "Main")]
    public void BackLeavesThePageForTheSceneAboveIt(PageNumber page, string above)
    {
        // Half a second without input leaves IsLoading false, so the load after PressBack comes
        // from the Back key.
        StartPage(page);
        Run(0.5f);
        Assert.False(PBase.IsLoading);

        PressBack();
        Assert.True(PBase.IsLoading);
        Assert.Equal(above, FinishLoading());
    }

    [Fact]
    public void BackOnHomeAsksThePlatformToCloseTheAppAndLoadsNoScene()
    {
        StartPage(PageNumber.Home);
        Run(0.5f);
        string level = Application.loadedLevelName;

        // On Home the Back key logs a quit request instead of starting a load, and a second later
        // the level is unchanged.
        Assert.Contains("[Application] Quit", Logged(PressBack));
        Assert.False(PBase.IsLoading);
        Run(1f);
        Assert.Equal(level, Application.loadedLevelName);
    }

    [Fact]
    public void BackOnMainSavesTheMissionsAndTheCarPoseThenGoesToChoose()
    {
        GameManager mgr = Singleton<GameManager>.Instance;
        mgr.ClearMissions();
        // Car and mission are disabled so their own updates do not change them; the manager still
        // has both as its car and a loaded mission.
        PlayerCar car = new GameObject("PlayerCar").AddComponent<PlayerCar>();
        car.enabled = false;
        car.transform.position = new Vector3(10, 0, 20);
        mgr.Car = car;
        MissionP001 mission = new GameObject("Mission_P001").AddComponent<MissionP001>();
        mission.enabled = false;
        mgr.LoadMissions();
        mission.State = MissionState.Completed;

        StartPage(PageNumber.Main);
        PressBack();
        Assert.True(PBase.IsLoading);
        // Back on Main has written the Completed state into the manager's record and kept the car
        // pose, which ResetPlayerCarSRT restores after the car is moved to the origin.
        Assert.Equal(MissionState.Completed, mgr.QueryMissionInstance("Mission_P001").State);
        car.transform.position = Vector3.zero;
        mgr.ResetPlayerCarSRT();
        Assert.Equal(new Vector3(10, 0, 20), car.transform.position);

        Assert.Equal("Choose", FinishLoading());
    }
}
