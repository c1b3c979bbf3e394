/*
 * Runs the home screen. It looks up its buttons by name, binds each to a matching OnClick method,
 * hides the Play button and shifts the others out of place, then brings them all in once the
 * player touches the Skip area or 20 s pass. It also clears the game's missions, sets the reload
 * and guide flags, follows purchase and mute events to remove the store button and swap the sound
 * icon, fades a splash logo only on the first load in the process, and stops the car's wheel spin
 * after about 3.2 s.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class HomeScene : PBase
{
    protected UIButton mPlayGameBtn;
    protected UIButton mForparentBtn;
    protected UIButton mInfoBtn;
    protected UIButton mStoreBtn;
    protected UIButton mSoundBtn;
    protected DragObject mSkip;
    protected UISprite mLogo;

	// 第一次进入游戏
	protected static bool s_IsFirstLoad = true;

    protected override void InitGame()
    {
        mPlayGameBtn = this.InitButton("PlayGame");
        mForparentBtn = this.InitButton("ForParents");
        mInfoBtn = this.InitButton("Info");
        mStoreBtn = this.InitButton("Store");
        mSoundBtn = this.InitButton("Sound");
        mLogo = GameObject.Find("logo").GetComponent<UISprite>();

        mSkip = GameObject.Find("Skip").GetComponent<DragObject>();
        mSkip.OnTouchBegin += new DragObject.EventTouchBegin(OnTouchSkipBegin);

        this.InitButtons();

        // set load
        Singleton<GameManager>.Instance.IsNeedReload = true;

        // clear mission
        Singleton<GameManager>.Instance.ClearMissions();

        // init in app purchase
        Store.OnStorePurchasedCallback += new Store.EventStorePurchasedCallback(OnPurchased);

        // event sound mute callback
        WJSound2D.OnMuteCallback += new WJSound2D.OnMuteDelegate(OnMuteCallback);
        // Called once directly so the icon matches the current mute state before any change event
        // arrives.
        OnMuteCallback(WJSound2D.Mute);

        // hide storeBtn if paid!
        if (Common.IsInAppPurchased())
        {
            mStoreBtn.gameObject.SetActive(false);
        }

        MainScene.IsNeedGuide = true;

        // 20seconds after current scene loaded.
        this.Invoke("OnShowButtons", 20);

        this.AutoPlayBackground();
        this.Invoke("StopRotateWheel", 3.18888f);
    }

    protected override void SuperAwake()
    {
        this.CloseTheMultiTouch();
        this.AutoInitEventMask();
        this.AutoInitHeartPanel();
        this.PreLogo();
    }

    protected override void SuperStart()
    {

    }

    protected override PageNumber GetPageNum()
    {
        return PageNumber.Home;
    }

    void OnDestroy()
    {
        // These events are static, so handlers left attached would keep calling into this
        // destroyed scene.
        Store.OnStorePurchasedCallback -= new Store.EventStorePurchasedCallback(OnPurchased);
        WJSound2D.OnMuteCallback -= new WJSound2D.OnMuteDelegate(OnMuteCallback);

        // With no target given, this stops every running tween, not only this scene's.
        HOTween.Kill();
        WJSound2D.StopAllEffect();
    }

    protected void PreLogo()
    {
        UISprite logo = GameObject.Find("TorvilorGame").GetComponent<UISprite>();

        if (s_IsFirstLoad)
        {
			logo.gameObject.SetActive(true);
			HOTween.To(logo, 0.3f, "alpha", 0);
        }
        else
        {
			logo.gameObject.SetActive(false);
        }

		s_IsFirstLoad = false;
    }

    protected UIButton InitButton(string buttonName)
    {
        UIButton btn = GameObject.Find(buttonName).GetComponent<UIButton>();
        // The handler is found by name: the "PlayGame" button calls OnClickPlayGame, so every
        // button name needs a matching OnClick method.
        btn.onClick.Add(new EventDelegate(this, "OnClick" + buttonName));
        return btn;
    }

    protected void InitButtons()
    {
        mPlayGameBtn.transform.localScale = Vector3.zero;
        mPlayGameBtn.gameObject.SetActive(false);

        // ShowButtons undoes these offsets with relative tweens; for example, Info moves 150 down
        // here and 150 back up there, landing where the scene placed it.
        mForparentBtn.transform.localPosition += new Vector3(0, 150, 0);
        mInfoBtn.transform.localPosition += new Vector3(0, -150, 0);
        mStoreBtn.transform.localPosition += new Vector3(0, -150, 0);
        mSoundBtn.transform.localPosition += new Vector3(0, -150, 0);
    }

    protected void ShowButtons()
    {
        // more games button
        WJUtils.ShowMoreGameButton(-1, -1, 64, 64, "YOUR_APP_ID", "market://search?q=examplestudio&c=apps", '1', false);
        
        // animation for my button
        HOTween.To(mForparentBtn.transform, 0.4f, "localPosition", new Vector3(0, -150, 0), true, EaseType.EaseOutBack, 0);
        HOTween.To(mInfoBtn.transform, 0.4f, "localPosition", new Vector3(0, 150, 0), true, EaseType.EaseOutBack, 0);
        // mStoreBtn is null after OnPurchased has destroyed it.
        if (mStoreBtn != null) HOTween.To(mStoreBtn.transform, 0.4f, "localPosition", new Vector3(0, 150, 0), true, EaseType.EaseOutBack, 0);
        HOTween.To(mSoundBtn.transform, 0.4f, "localPosition", new Vector3(0, 150, 0), true, EaseType.EaseOutBack, 0);

        mPlayGameBtn.gameObject.SetActive(true);
        // The 0.4 s delay makes the Play button pop in after the 0.4 s slides have finished.
        HOTween.To(mPlayGameBtn.transform, 0.3f, "localScale", Vector3.one, false, EaseType.EaseOutBack, 0.4f);

        HOTween.To(mLogo.transform, 0.4f, "localPosition", new Vector3(30, 0), false, EaseType.EaseOutBack, 0);
    }

    protected void OnShowButtons()
    {
        // Reuses the touch path with mSkip as the sender, so the timer and a touch end the same
        // way.
        OnTouchSkipBegin(mSkip);
    }

    protected bool OnTouchSkipBegin(DragObject sender)
    {
        // Whichever comes first, touch or timer, cancels the timer and deactivates Skip, so
        // ShowButtons runs only once.
        this.CancelInvoke("OnShowButtons");

        sender.gameObject.SetActive(false);
        ShowButtons();
        Common.PlaySoundEffect("Main:001");

        return false;
    }

    protected void OnClickPlayGame()
    {
        WJUtils.ShowChartboostOnPlayButton(true);
        GotoScene("Choose");

        WJUtils.HideMoreGameButton();
    }

    protected void OnClickInfo()
    {
        InfoDialog.ShowDialog();
    }

    protected void OnClickStore()
    {
        Store.ShowDialog();
    }

    protected void OnClickSound()
    {
		WJSound2D.Mute = !WJSound2D.Mute;
    }

    protected void OnClickForParents()
    {
        WJUtils.ShowForParentDialog("YOUR_APP_ID", Common.URL_FOR_PARENTS);
    }

    protected void OnPurchased()
    {
        Destroy(mStoreBtn.gameObject);
        // Cleared so that ShowButtons skips the store tween.
        mStoreBtn = null;
    }

    protected void OnMuteCallback(bool isMute)
    {
        UISprite sprite = mSoundBtn.gameObject.GetComponent<UISprite>();
        sprite.spriteName = isMute ? "but_mic_c" : "but_mic_o";
        // The button's normal sprite is updated too, so it keeps the new icon as its resting
        // state.
        mSoundBtn.normalSprite = sprite.spriteName;
    }

    protected void StopRotateWheel()
    {
        GameObject wheelFL = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("PlayerCar"), "FrontLeftWheel");
        GameObject wheelBL = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("PlayerCar"), "BackLeftWheel");

        // Disabling the tweeners freezes both wheels where they stand.
        wheelFL.GetComponent<UITweener>().enabled = false;
        wheelBL.GetComponent<UITweener>().enabled = false;
    }
}
