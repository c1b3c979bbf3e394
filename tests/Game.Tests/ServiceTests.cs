// J31 store, J32 reward-video unlock and the purchase gate (J12's trainings), J33 info dialog, J34 native dialogs, J37 sound toggle,
// J39 message box, J40 ads and Chartboost, J41 sound effects, J42 save store.
using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// Console.Out is redirected into mLog for each test and restored in Dispose. Tests count what the
/// game asked of the phone and of Resources through the lines written there.
/// </summary>
public class ServiceTests : SceneTest
{
    // The stand-ins log what the game asks of the phone and of Resources; the tests read that log.
    readonly StringWriter mLog = new StringWriter();
    /// <summary>
    /// The real console writer is kept so that Dispose can restore it. Without that, later tests
    /// would write into this test's buffer.
    /// </summary>
    readonly TextWriter mConsole = Console.Out;

    public ServiceTests()
    {
        Console.SetOut(mLog);
        // Statics shared across tests are reset here: loading, the store, its hide callback, mute
        // and the chosen animal.
        PBase.IsLoading = false;
        Store.IsShowed = false;
        Store.OnHide = null;
        WJSound2D.Mute = false;
        Singleton<GameManager>.Instance.SetChoosePlayer("Player:1001");
        Common.InitBoysSounds();
    }

    public override void Dispose()
    {
        // The console is restored first, then the flags this test may have set are cleared before
        // the base class tears the scene down.
        Console.SetOut(mConsole);
        WJSound2D.Mute = false;
        PBase.IsLoading = false;
        base.Dispose();
    }

    // A button of a prefab, its onClick set in the Inspector to a method of the dialog.
    static UIButton Button(GameObject parent, string name, MonoBehaviour target, string method)
    {
        GameObject go = Child(parent, name);
        // A collider is added, as on a prefab button, next to an onClick wired by method name as
        // the Inspector does.
        go.AddComponent<BoxCollider>();
        UIButton button = go.AddComponent<UIButton>();
        button.onClick.Add(new EventDelegate(target, method));
        return button;
    }

    static void Click(Component button)
    {
        button.gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
    }

    // A popup prefab's frame as PopupBoxBase needs it: "content" and a "mask" sprite.
    static GameObject PopupFrame(string name)
    {
        GameObject go = new GameObject(name);
        Child(go, "content");
        Child(go, "mask").AddComponent<UISprite>();
        return go;
    }

    static GameObject UiRoot()
    {
        GameObject root = new GameObject("UI Root");
        // Only the top anchor is added. It is the one pages ease when an ad banner shows.
        Child(root, "Screen_Top").AddComponent<UIAnchor>();
        return root;
    }

    int LogCount(string text)
    {
        // Regex.Escape makes brackets, dots and quotes in the text count literally. Every
        // non-overlapping occurrence since the test began is counted.
        return Regex.Matches(mLog.ToString(), Regex.Escape(text)).Count;
    }

    [Fact]
    public void SavedValuesSurviveARestart()
    {
        UserData data = Singleton<UserData>.Instance;
        data.SetValue("HeartCount", 12);
        data.SetValue("Medals_Data", "3:-1:5");
        data.SetValue("Flag", true);

        // Reset(true) restarts the engine with the saved data kept. Each value reads back with its
        // type, and a key never set returns the given default of 9999.
        EngineLoop.Reset(true);
        Assert.Equal(12, (int)data.GetValue("HeartCount", "0"));
        Assert.Equal("3:-1:5", (string)data.GetValue("Medals_Data"));
        Assert.True(data.GetValue("Flag"));
        Assert.Equal(9999f, (float)data.GetValue("P011_Record", 9999));
    }

    [Fact]
    public void TemplatesAreFoundByTheWholeKeyOrByWholeLeadingSegments()
    {
        // A key split into segments is joined with colons, so ("P001", "013") finds the same
        // template as "P001:013".
        Assert.Same(SoundTemplate.Tem("P001:013"), SoundTemplate.Tem("P001", "013"));
        // The boy variant has its own key and clip, here Pf_boy014.
        Assert.Equal("2d/Pf_boy014", SoundTemplate.Tem("P001", "013_boy").Name);
        Assert.Null(SoundTemplate.Tem("Main", "008_boy"));
        // Lis matches whole leading segments only. "P001","013" yields exactly the one template,
        // while "P00" yields none because it is only part of a segment.
        Assert.Single(SoundTemplate.Lis("P001", "013"));
        Assert.All(SoundTemplate.Lis("P001"), t => Assert.StartsWith("P001:", t.key));
        Assert.Contains(SoundTemplate.Lis("P001"), t => t.key == "P001:013_boy");
        Assert.Empty(SoundTemplate.Lis("P00"));

        Assert.True(MissionTemplate.Tem(PageNumber.P004).IsLocked);
        Assert.False(MissionTemplate.Tem("P012").IsLocked);
        Assert.Same(MissionTemplate.Tem("P001"), Assert.Single(MissionTemplate.Lis("P001")));
        // Tem needs the whole key, so an extra segment that matches nothing returns null.
        Assert.Null(MissionTemplate.Tem("P001", "x"));
    }

    [Fact]
    public void SoundEffectPlaysTheTemplateClipAndIsFollowedByItsKey()
    {
        UIButton button = new GameObject("Button").AddComponent<UIButton>();   // a button with its tap effect
        button.gameObject.AddComponent<ButtonEffect>();
        Run(Frame);
        // The button's tap effect loads the clip once and tracks it under its template key
        // "Common:button". Pause, resume and stop are all addressed by that key.
        Click(button);
        Assert.Equal(1, LogCount("Load Audio/2d/button:"));
        Assert.DoesNotContain("Exception", mLog.ToString());
        Assert.True(Common.IsPlaySoundEffect("Common:button"));

        Common.PauseEffect("Common:button");
        Assert.False(Common.IsPlaySoundEffect("Common:button"));
        Common.ResumeEffect("Common:button");
        Assert.True(Common.IsPlaySoundEffect("Common:button"));
        Common.StopSoundEffect("Common:button");
        Assert.False(Common.IsPlaySoundEffect("Common:button"));

        // The test expects -1 from PlaySoundEffect for "Common:003".
        Assert.Equal(-1, Common.PlaySoundEffect("Common:003"));
    }

    [Fact]
    public void ABoyAnimalHearsTheBoyLineFollowedUnderThePlainKey()
    {
        Singleton<GameManager>.Instance.SetChoosePlayer("Player:1003");
        // With player 1003 selected, the boy line's clip is loaded and the girl's is not, yet the
        // sound is still tracked under the plain key "Main:007".
        Common.PlaySoundEffect("Main:007");
        Assert.Equal(1, LogCount("Load Audio/2d/Pf_boy001:"));
        Assert.Equal(0, LogCount("Load Audio/2d/Pf_girl001:"));
        Assert.True(Common.IsPlaySoundEffect("Main:007"));
        Common.PauseEffect("Main:007");
        Assert.False(Common.IsPlaySoundEffect("Main:007"));
        Common.ResumeEffect("Main:007");
        Assert.True(Common.IsPlaySoundEffect("Main:007"));
    }

    // The title screen with the objects its InitGame looks up.
    static HomeScene StartHome()
    {
        GameObject root = UiRoot();
        foreach (string name in new[] { "PlayGame", "ForParents", "Info", "Store", "Sound" })
        {
            Child(root, name).AddComponent<UIButton>().gameObject.AddComponent<UISprite>();
        }
        Child(root, "logo").AddComponent<UISprite>();
        Child(root, "Skip").AddComponent<DragObject>();
        // Home finds the buttons, logo and Skip by name during InitGame on the first frame.
        HomeScene home = new GameObject("PBase").AddComponent<HomeScene>();
        Run(Frame);
        return home;
    }

    [Fact]
    public void HomeSoundButtonMutesEverySoundAndSwapsItsSprite()
    {
        StartHome();
        UIButton sound = GameObject.Find("Sound").GetComponent<UIButton>();
        Assert.Equal("but_mic_o", sound.GetComponent<UISprite>().spriteName);
        bool? heard = null;
        // The listener records the mute value passed to OnMuteCallback. It is removed in finally
        // so the static event holds no handler from this test.
        WJSound2D.OnMuteDelegate listener = mute => heard = mute;
        WJSound2D.OnMuteCallback += listener;
        try
        {
            Click(sound);
            Assert.True(WJSound2D.Mute);
            Assert.True(heard);
            Assert.Equal("but_mic_c", sound.GetComponent<UISprite>().spriteName);
            Common.PlaySoundEffect("Common:button");
            // While muted, a newly played effect starts at volume 0 on every AudioSource of the
            // WJSound2D object.
            Assert.All(GameObject.Find("WJSound2D").GetComponents<AudioSource>(), s => Assert.Equal(0f, s.volume));

            Click(sound);
            Assert.False(WJSound2D.Mute);
            Assert.False(heard);
            Assert.Equal("but_mic_o", sound.GetComponent<UISprite>().spriteName);
        }
        finally
        {
            WJSound2D.OnMuteCallback -= listener;
        }
    }

    [Fact]
    public void HomeForParentsButtonAsksThePhoneForItsDialog()
    {
        StartHome();
        Click(GameObject.Find("ForParents").GetComponent<UIButton>());
        Assert.Equal(1, LogCount("ShowForParentDialog(" + Common.URL_FOR_PARENTS + ")"));
    }

    // The store prefab: its frame, buttons and labels, the fields set in the Inspector before it wakes; then made
    // active as Store.ShowDialog does.
    static Store OpenStore()
    {
        GameObject go = PopupFrame("Store");
        GameObject content = go.transform.Find("content").gameObject;
        // The store is built inactive so every Inspector field is set before Store wakes.
        // Activating it runs Awake, and IsShowed is then set as ShowDialog does.
        go.SetActive(false);
        Store store = go.AddComponent<Store>();
        store.RestoreBut = Button(content, "Restore", store, "OnClickRestore");
        store.CloseBut = Button(content, "Close", store, "OnClickClose");
        store.BuyallBut = Button(content, "Buyall", store, "OnClickBuyall");
        store.BuyallPrice = Child(content, "Price").AddComponent<UILabel>();
        store.OwnedIcon = Child(content, "Owned").AddComponent<UISprite>();
        go.SetActive(true);
        go.SetActive(true);
        Store.IsShowed = true;
        return store;
    }

    [Fact]
    public void StoreShowsThePriceAndNeitherBuyNorRestoreUnlocksAnything()
    {
        bool purchased = false;
        Store.EventStorePurchasedCallback listener = () => purchased = true;
        Store.OnStorePurchasedCallback += listener;
        bool hidden = false;
        Store.OnHide = () => hidden = true;
        try
        {
            Store store = OpenStore();
            // Restore is hidden, and Buy stays disabled on the first frame. It becomes enabled
            // within a second, once the price label reads $1.99.
            Assert.False(store.RestoreBut.gameObject.activeSelf);
            Run(Frame);
            Assert.False(store.BuyallBut.enabled);
            Run(1f);
            Assert.True(store.BuyallBut.enabled);
            Assert.Equal("$1.99", store.BuyallPrice.text);
            Assert.False(store.OwnedIcon.gameObject.activeSelf);

            // Neither Buy nor Restore fires the purchase callback or marks the purchase, even
            // after 3.5 seconds, and the store stays open.
            Click(store.BuyallBut);
            store.OnClickRestore();
            Run(3.5f);
            Assert.False(purchased);
            Assert.False(Common.IsInAppPurchased());
            Assert.True(store != null);

            // Close destroys the store within a second, calls OnHide and clears IsShowed.
            Click(store.CloseBut);
            Run(1f);
            Assert.True(hidden);
            Assert.True(store == null);
            Assert.False(Store.IsShowed);
        }
        finally
        {
            Store.OnStorePurchasedCallback -= listener;
        }
    }

    [Fact]
    public void StoreOfABuyerShowsOwnedAndLeavesOnlyClose()
    {
        // With the purchase flag set, the store shows the owned icon, hides the price and disables
        // Buy, leaving only Close usable.
        WJUtils.PurchasedInTests = true;
        Store store = OpenStore();
        Run(1f);
        Assert.True(store.OwnedIcon.gameObject.activeSelf);
        Assert.False(store.BuyallPrice.gameObject.activeSelf);
        Assert.False(store.BuyallBut.enabled);
        Assert.True(store.CloseBut.enabled);
    }

    [Fact]
    public void PriceLookupKnowsOnlyTheShippedProduct()
    {
        Assert.Equal("$1.99", Common.GetProductPriceByIapId(Common.QueryGetAllIapId()));
        // Any id other than the one product comes back as "unknown".
        Assert.Equal("unknown", Common.GetProductPriceByIapId("no.such.product"));
    }

    // The fire station with its three training buttons.
    static FireStationScene StartFireStation()
    {
        GameObject root = UiRoot();
        foreach (string name in new[] { "P011", "P012", "P013" })
        {
            Child(root, name).AddComponent<UIButton>();
        }
        FireStationScene station = new GameObject("PBase").AddComponent<FireStationScene>();
        Run(Frame);
        return station;
    }

    [Fact]
    public void TheFireStationStartsAFreeTrainingAndSendsALockedOneToTheStoreUntilBoughtOrFreelyUnlocked()
    {
        WJUtils.SetGetFreeUnlocked("P011", false);
        StartFireStation();
        UIButton p011 = GameObject.Find("P011").GetComponent<UIButton>();

        // P012 is free, so its button starts a scene load at once.
        Click(GameObject.Find("P012").GetComponent<UIButton>());
        Assert.True(PBase.IsLoading);
        // IsLoading and IsShowed are cleared after each click so that the next assert reflects
        // only the next click.
        PBase.IsLoading = false;

        // While locked, P011 opens the store instead of loading. A free unlock, or later a
        // purchase, lets it load, and a buyer never sees the store.
        Click(p011);
        Assert.False(PBase.IsLoading);
        Assert.True(Store.IsShowed);
        Store.IsShowed = false;

        WJUtils.SetGetFreeUnlocked("P011", true);
        Click(p011);
        Assert.True(PBase.IsLoading);
        WJUtils.SetGetFreeUnlocked("P011", false);

        PBase.IsLoading = false;
        WJUtils.PurchasedInTests = true;
        Click(p011);
        Assert.True(PBase.IsLoading);
        Assert.False(Store.IsShowed);
    }

    [Fact]
    public void AFreeUnlockLastsOnePlayOfTheMiniGame()
    {
        WJUtils.SetGetFreeUnlocked("P004", true);
        WJUtils.SetGetFreeUnlocked("Player:1002", true);
        UiRoot();
        new GameObject("PBase").AddComponent<P004Scene>();
        // The free unlock of P004 holds while its mini-game runs.
        Run(0.5f);
        Assert.True(WJUtils.IsGetFreeUnlocked("P004"));

        // Escape leaves the mini-game. Leaving clears P004's unlock but keeps the one on
        // Player:1002, which is cleared by hand afterwards.
        Input.SetKeyUp(KeyCode.Escape);
        Run(Frame);
        Assert.True(PBase.IsLoading);
        Assert.False(WJUtils.IsGetFreeUnlocked("P004"));
        Assert.True(WJUtils.IsGetFreeUnlocked("Player:1002"));
        WJUtils.SetGetFreeUnlocked("Player:1002", false);
    }

    [Fact]
    public void InfoDialogButtonsReachThePhoneAndCloseDestroysIt()
    {
        GameObject go = PopupFrame("InfoDialog");
        InfoDialog info = go.AddComponent<InfoDialog>();
        GameObject content = go.transform.Find("content").gameObject;
        // All three buttons route to the same OnButtonClick. Each click's logged call (OpenURL or
        // SendEMail) shows which button was handled, and the close button's click ends with the
        // dialog destroyed.
        UIButton facebook = Button(content, "ButtonFacebook", info, "OnButtonClick");
        UIButton email = Button(content, "ButtonEmail", info, "OnButtonClick");
        UIButton close = Button(content, "ButtonClose", info, "OnButtonClick");
        info.Show(0, null);
        Run(0.5f);

        Click(facebook);
        Assert.Equal(1, LogCount("OpenURL(" + Common.URL_FACEBOOK + ")"));
        Click(email);
        Assert.Equal(1, LogCount("SendEMail(" + Common.EMAIL_FEEDBACK + WJUtils.GetThisAppVerName() + ")"));
        Click(close);
        Run(0.5f);
        Assert.True(info == null);
    }

    [Fact]
    public void MessageBoxShowsItsTextAndAnswersTheButtonPressed()
    {
        GameObject go = new GameObject("MessageBox");
        UIWidget content = Child(go, "Content").AddComponent<UIWidget>();
        MessageBoxDialog box = go.AddComponent<MessageBoxDialog>();
        box.Mask = Child(go, "Mask").AddComponent<UISprite>();
        box.LabelText = Child(content.gameObject, "Text").AddComponent<UILabel>();
        box.ButtonYes = Button(content.gameObject, "Yes", box, "OnButtonClick");
        box.ButtonNo = Button(content.gameObject, "No", box, "OnButtonClick");
        box.ButtonOK = Button(content.gameObject, "Ok", box, "OnButtonClick");
        MessageBoxDialog.MessageBoxResult? answer = null;

        box.Init(MessageBoxDialog.MessageBoxType.YesNo, "Give up?", result => answer = result);
        // Show waits the given 0.2 seconds: at 0.1 seconds the content is still inactive, and by
        // 0.6 seconds it is fully shown.
        box.Show(0.2f);
        Run(0.1f);
        Assert.False(content.gameObject.activeSelf);
        Run(0.5f);
        Assert.Equal(1f, content.alpha);
        Assert.Equal("Give up?", box.LabelText.text);
        // A YesNo box hides the OK button.
        Assert.False(box.ButtonOK.gameObject.activeSelf);

        // Only the first answer counts: No is delivered, and the Yes that follows does not change
        // it. The box is destroyed within 0.5 seconds.
        Click(box.ButtonNo);
        Click(box.ButtonYes);
        Assert.Equal(MessageBoxDialog.MessageBoxResult.No, answer);
        Run(0.5f);
        Assert.True(box == null);
    }

    [Fact]
    public void PageShowsTheBannerOnTopAndEasesTheAnchorsBackWhenNoAdIsVisible()
    {
        GameObject root = UiRoot();
        UIAnchor top = root.transform.Find("Screen_Top").GetComponent<UIAnchor>();
        // The top anchor starts pushed down by 90 pixels, as if room had been left for a banner.
        top.pixelOffset = new Vector2(0, -90);
        new GameObject("PBase").AddComponent<ChooseScene>();
        Run(Frame);
        // The page shows the banner ad once on its first frame and records Top as the last ad
        // position.
        Assert.Equal(1, LogCount("ShowAds(" + Common.GOOGLE_ADS_ID + ", '5', -2, -1)"));
        Assert.Equal(Common.AdsPosition.Top, Common.GetAdsLastPos());

        // The anchor eases back toward 0: part way after 0.3 seconds, settled within a pixel after
        // 1.8 seconds, and unchanged a second later.
        Run(0.3f);
        Assert.InRange(top.pixelOffset.y, -60f, -1f);
        Run(1.5f);
        float settled = top.pixelOffset.y;
        Assert.InRange(settled, -1f, 0f);
        Run(1f);
        Assert.Equal(settled, top.pixelOffset.y);
    }

    [Fact]
    public void ChartboostShowsOnEverySecondRequestUnlessForced()
    {
        // Forced requests always show. Unforced ones alternate: the first unforced request after
        // the forced one is skipped and the next shows. The call with true as its second argument
        // shows as well, giving counts of 1, 1, 2 and 3.
        Common.ShowChartBoost(true);
        Assert.Equal(1, LogCount("ShowChartboost("));
        Common.ShowChartBoost();
        Assert.Equal(1, LogCount("ShowChartboost("));
        Common.ShowChartBoost();
        Assert.Equal(2, LogCount("ShowChartboost("));
        Common.ShowChartBoost(false, true);
        Assert.Equal(3, LogCount("ShowChartboost("));
    }
}
