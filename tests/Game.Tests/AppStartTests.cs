// J01: the first scene starts the game, loads Home and finishes its start-up; a later start takes the other branch.
using UnityEngine;
using Xunit;

public class AppStartTests : SceneTest
{
    /// <summary>
    /// The two named objects are made before the ApplicationScene component is added, so they are
    /// already in the scene when it starts.
    /// </summary>
    static ApplicationScene StartFirstScene()
    {
        new GameObject("Libiigame");
        new GameObject("Libiigame_1");
        return new GameObject("ApplicationScene").AddComponent<ApplicationScene>();
    }

    [Fact]
    public void FirstSceneLoadsHomeThenSavesTheFirstRunFlagAndReadsThePurchase()
    {
        ApplicationScene app = StartFirstScene();
        // A player other than Player:1001 is chosen first, so the later check shows that the
        // start-up itself set the choice.
        Singleton<GameManager>.Instance.SetChoosePlayer("Player:1003");

        Run(3.1f);
        Assert.Equal("Home", Application.loadedLevelName);
        Assert.True(app != null, "the application object lives across the level load");
        // After the first 3.1 s Home is loaded, yet the flag still reads as unset or 1; it is
        // written only during the second stretch.
        Assert.Equal(1, PlayerPrefs.GetInt("isFirstRunAfterInstall", 1));

        Run(3.1f);
        Assert.Equal(0, PlayerPrefs.GetInt("isFirstRunAfterInstall", 1));
        Assert.Equal("Player:1001", Singleton<GameManager>.Instance.QueryChoosedPlayerID());
        Assert.False(Common.s_IsPurchasedAll);

        // The reset keeps PlayerPrefs, so the saved 0 sends the next start down the later-start
        // branch.
        EngineLoop.Reset(true);
        Assert.Equal(0, PlayerPrefs.GetInt("isFirstRunAfterInstall", 1));
    }
}
