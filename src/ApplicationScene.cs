/*
 * Runs the launch sequence and the app lifecycle hooks. On start it starts WJUtils, builds the
 * boy-sound list, reads product data, plays the title sound and pops in two icons. Three seconds
 * later it loads the Home scene, and three seconds after that Done runs the rating check, prepares
 * the ad, decides on the startup ad and resets the chosen player. Returning to the foreground
 * repeats the more-game refresh and the rating check, and shows a home-screen ad.
 */
using UnityEngine;
using Holoville.HOTween;

public class ApplicationScene : WJApplication
{
    private const string FIRST_SCENE_NAME = "Home";

	private const float SPLASH_WAIT_TIME = 3f;

    public ApplicationScene() : base()
    {
    }

    public override void OnApplicationStart()
    {
        WJUtils.Start("com.torvilor.petfireman", "YOUR_APP_KEY");

        WJUtils.SetIapDisabled(true);

        // This must run before any string-keyed sound call, or Common cannot swap in the '_boy'
        // variants.
        Common.InitBoysSounds();
        Common.GetProductInfoList();

        //start the sound que
        WJSound2D.PlayEffect("Audio/titlesound");

        ShowLibiigame("Libiigame");
        ShowLibiigame("Libiigame_1");

        Invoke("LoadFirstScene", SPLASH_WAIT_TIME);
    }

    public override void OnApplicationWillEnterForeground()
    {
        WJUtils.UpdateMoreGameData(Common.THIS_APP_ID);
        WJUtils.CheckRatingOnStartup(Common.RATE_TITLE, Common.RATE_MESSAGE, Common.RATE_URL, Common.RATE_NEW_VERSION_RATE_AGAIN);
        // forceCount is true, so an ad is shown on every return to the foreground unless ads have
        // been removed.
        Common.ShowChartBoost(true, false, WJUtils.ChartboostLocation.HomeScreen);
    }

    public override void OnApplicationDidEnterBackground()
    {
    }

    public override void OnMoreGameEvent(WJApplication.MoreGameEvent e)
    {
        switch (e)
        {
            case WJApplication.MoreGameEvent.Show:
            case WJApplication.MoreGameEvent.Selected:
                Common.PlaySoundEffectOneShot("Common:popup");
                break;
            case WJApplication.MoreGameEvent.Close:
                Common.PlaySoundEffectOneShot("Common:close");
                break;
        }
    }

    void ShowLibiigame(string icon)
    {
        GameObject go = GameObject.Find(icon);
        // Scales the icon up to (1,1,1) over 0.3 s after a 0.6 s delay; EaseOutBack overshoots
        // slightly before settling.
        HOTween.To(go.transform, 0.3f, "localScale", Vector3.one, false, EaseType.EaseOutBack, 0.6f);
    }

    void LoadFirstScene()
    {
        Application.LoadLevel(FIRST_SCENE_NAME);
        // Invoke is tied to this component, so Done fires only if this object survives the level
        // load.
        Invoke("Done", SPLASH_WAIT_TIME);
    }

    void Done()
    {
        WJUtils.CallAction_Void(14, string.Empty);
        WJUtils.UpdateMoreGameData(Common.THIS_APP_ID);

        WJUtils.CheckRatingOnStartup(Common.RATE_TITLE, Common.RATE_MESSAGE, Common.RATE_URL, Common.RATE_NEW_VERSION_RATE_AGAIN);

        WJUtils.PrepareAdsFullScreen(Common.GOODLE_ADS_ID_INTERSTITIAL);

        // A default of 1 means the key has never been written. That first run only stores 0 and
        // skips the startup ad; every later run shows it.
        if (PlayerPrefs.GetInt("isFirstRunAfterInstall", 1) == 1)
        {
            PlayerPrefs.SetInt("isFirstRunAfterInstall", 0);
            PlayerPrefs.Save();
        }
        else
        {
            Common.ShowChartBoost(true, false, WJUtils.ChartboostLocation.Startup);
        }

        Singleton<GameManager>.Instance.ResetChoosePlayer();

        Common.s_IsPurchasedAll = Common.IsInAppPurchased();
    }
}
