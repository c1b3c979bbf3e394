/*
 * Extends the page base into a timed training round. SuperAwake skips the popup and mini game menu
 * and instead builds start, countdown, pause, success, failure and target panels on anchors found
 * or created under UI Root, wiring their buttons to the OnClick handlers. The round runs from
 * InitGame showing the start panel, through its Go event to OnNotifyTrainingStart, then either the
 * countdown's OnTimeOver to the failure panel or CompleteGameTarget reaching zero, through
 * CompleteGame, to the success panel. Subclasses override GetPageNum and the OnNotify hooks; best
 * times persist in UserData under the page name plus "_Record".
 */
using UnityEngine;

using Holoville.HOTween;
using Holoville.HOTween.Core;
using Holoville.HOTween.Core.Easing;
using Holoville.HOTween.Plugins;

public class PTraining : PBase
{
    #region Local Panel
    protected GameStartPanel mGameStartPanel;
    protected CountDownPanel mCountDownPanel;
    protected PauseButton mPauseButton;
    protected PausePanel mPausePanel;
    protected SuccessPanel mSuccessPanel;
    protected FailurePanel mFailurePanel;
    protected GameTargetPanel mGameTargetPanel;
    #endregion


    /// <summary>
    /// There is no AutoInitPopup or AutoInitMiniGameMenu here, so mGameMenu stays null and the
    /// snapshot hooks skip it.
    /// </summary>
    protected override void SuperAwake()
    {
        this.CloseTheMultiTouch();
        this.AutoInitSnapShot();
        this.AutoInitSnapShotWatermark();
        this.AutoInitEventMask();
        this.AutoInitHeartPanel();
        this.AutoInitTopAnchor();

        this.AutoInitGameStartPanel();
        this.AutoInitCountDownPanel();
        this.AutoInitPauseButton();
        this.AutoInitPausePanel();
        this.AutoInitSuccessPanel();
        this.AutoInitFailurePanel();
        this.AutoInitGameTargetPanel();
    }
    protected override void SuperStart()
    {
        base.SuperStart();
    }
    protected override void InitGame()
    {
        base.InitGame();
        // The start panel appears after base setup; nothing counts down until its Go event.
        mGameStartPanel.Show(0.3f);
    }

    protected void AutoInitGameStartPanel()
    {
        if (mGameStartPanel != null)
        {
            GameObject.Destroy(mGameStartPanel.gameObject);
        }

        // The start, pause, success and failure panels share the Screen_Center anchor.
        GameObject go = NGUITools.AddChild(this.FindAndCreateAnchor("Screen_Center", UIAnchor.Side.Center), Resources.Load("UI/Common/Prefabs/GameStartPanel") as GameObject);
        go.name = "GameStartPanel";
        mGameStartPanel = go.GetComponent<GameStartPanel>();

        mGameStartPanel.OnGo += this.OnGameStart;
    }
    protected void AutoInitCountDownPanel()
    {
        if (mCountDownPanel != null)
        {
            GameObject.Destroy(mCountDownPanel.gameObject);
        }

        GameObject go = NGUITools.AddChild(this.FindAndCreateAnchor("Screen_TopLeft", UIAnchor.Side.TopLeft), Resources.Load("UI/Common/Prefabs/CountDownPanel") as GameObject);
        go.name = "CountDownPanel";
        mCountDownPanel = go.GetComponent<CountDownPanel>();

        mCountDownPanel.OnTimeOver += this.OnTimeOver;
        // The virtual duration is read during Awake, so an override must not depend on state set
        // up in Start.
        mCountDownPanel.Duration = this.OnNotifyGetTrainingDuration();
    }
    protected void AutoInitPauseButton()
    {
        if (mPauseButton != null)
        {
            GameObject.Destroy(mPauseButton.gameObject);
        }

        GameObject go = NGUITools.AddChild(this.FindAndCreateAnchor("Screen_TopRight", UIAnchor.Side.TopRight), Resources.Load("UI/Common/Prefabs/PauseButton") as GameObject);
        go.name = "PauseButton";
        mPauseButton = go.GetComponent<PauseButton>();

        // EventDelegate binds by method name, so renaming OnClickPause or the handlers wired below
        // breaks their buttons.
        mPauseButton.Button.onClick.Add(new EventDelegate(this, "OnClickPause"));
    }
    protected void AutoInitPausePanel()
    {
        if (mPausePanel != null)
        {
            GameObject.Destroy(mPausePanel.gameObject);
        }

        GameObject go = NGUITools.AddChild(this.FindAndCreateAnchor("Screen_Center", UIAnchor.Side.Center), Resources.Load("UI/Common/Prefabs/PausePanel") as GameObject);
        go.name = "PausePanel";
        mPausePanel = go.GetComponent<PausePanel>();

        mPausePanel.BtnContinue.onClick.Add(new EventDelegate(this, "OnClickContinue"));
        mPausePanel.BtnExit.onClick.Add(new EventDelegate(this, "OnClickExit"));
        mPausePanel.BtnReplay.onClick.Add(new EventDelegate(this, "OnClickReplay"));
        mPausePanel.BtnCamera.onClick.Add(new EventDelegate(this, "OnClickCamera"));

    }
    protected void AutoInitSuccessPanel()
    {
        if (mSuccessPanel != null)
        {
            GameObject.Destroy(mSuccessPanel.gameObject);
        }

        GameObject go = NGUITools.AddChild(this.FindAndCreateAnchor("Screen_Center", UIAnchor.Side.Center), Resources.Load("UI/Common/Prefabs/SuccessPanel") as GameObject);
        go.name = "SuccessPanel";
        mSuccessPanel = go.GetComponent<SuccessPanel>();

        mSuccessPanel.BtnOk.onClick.Add(new EventDelegate(this, "OnClickSuccessButton"));
    }
    protected void AutoInitFailurePanel()
    {
        if (mFailurePanel != null)
        {
            GameObject.Destroy(mFailurePanel.gameObject);
        }

        GameObject go = NGUITools.AddChild(this.FindAndCreateAnchor("Screen_Center", UIAnchor.Side.Center), Resources.Load("UI/Common/Prefabs/FailurePanel") as GameObject);
        go.name = "FailurePanel";
        mFailurePanel = go.GetComponent<FailurePanel>();

        mFailurePanel.BtnOk.onClick.Add(new EventDelegate(this, "OnClickFailureButtonOk"));
        mFailurePanel.BtnReplay.onClick.Add(new EventDelegate(this, "OnClickFailureButtonReplay"));
    }
    protected void AutoInitGameTargetPanel()
    {
        if (mGameTargetPanel != null)
        {
            GameObject.Destroy(mGameTargetPanel.gameObject);
        }

        GameObject go = NGUITools.AddChild(this.FindAndCreateAnchor("Screen_Top", UIAnchor.Side.Top), Resources.Load("UI/Common/Prefabs/GameTargetPanel") as GameObject);
        go.name = "GameTargetPanel";
        mGameTargetPanel = go.GetComponent<GameTargetPanel>();
        // The icon name is "MissionIcon_" plus the page enum name, for example MissionIcon_P011.
        mGameTargetPanel.Refresh(this.OnNotifyGetTrainingTargetCount(), "MissionIcon_" + this.GetPageNum().ToString());
    }

    protected void PlusGameTarget()
    {
        // Both target calls return immediately when TargetCount is 0.
        if (mGameTargetPanel.TargetCount == 0)
            return;
        
        mGameTargetPanel.Punish();
    }
    protected void CompleteGameTarget()
    {
        if (mGameTargetPanel.TargetCount == 0)
            return;

        // Complete returning 0 ends the round: the target panel hides and CompleteGame leads
        // through OnNotifyGameCompleted to the success flow.
        int result = mGameTargetPanel.Complete();
        if (result == 0)
        {
            mGameTargetPanel.Hide();
            this.CompleteGame();
        }
    }

    protected void OnGameStart()
    {
        this.OnNotifyTrainingStart();
    }
    protected void OnTimeOver()
    {
        this.OnNotifyTrainingUnsuccessfully();
    }
    protected void OnClickPause()
    {
        // Buttons stay disabled until the show callback, so taps during the opening animation are
        // ignored.
        mPausePanel.SetButtonEnable(false);
        mPausePanel.Show(0, () => {
            mPausePanel.SetButtonEnable(true);
        });
        this.OnNotifyTrainingPause();
    }
    protected void OnClickContinue()
    {
        // The countdown resumes only after the hide finishes; the buttons are disabled meanwhile.
        mPausePanel.Hide(() => {
            this.OnNotifyTrainingResume();
        }, false);
        mPausePanel.SetButtonEnable(false);
    }
    protected void OnClickReplay()
    {
        mPausePanel.SetButtonEnable(false);
        // Replay reloads this page's own scene, named by the enum.
        this.GotoScene(this.GetPageNum().ToString());
    }
    protected void OnClickExit()
    {
        this.HideAds();
        this.GotoScene("FireStation");
    }
    protected void OnClickCamera()
    {
        this.OnClickTakePhoto();
    }
    protected void OnClickSuccessButton()
    {
        this.HideAds();
        this.GotoScene("FireStation");
    }
    protected void OnClickFailureButtonOk()
    {
        this.HideAds();
        this.GotoScene("FireStation");
    }
    protected void OnClickFailureButtonReplay()
    {
        this.GotoScene(this.GetPageNum().ToString());
    }

    protected virtual void OnNotifyTrainingStart()
    {
        mCountDownPanel.Show();
        mPauseButton.Show();
        mGameTargetPanel.Show(0.3f);
        Debug.Log("OnNotifyTrainingStart");
    }
    protected virtual void OnNotifyTrainingPause()
    {
        mCountDownPanel.Pause = true;
        Debug.Log("OnNotifyTrainingPause");
    }
    protected virtual void OnNotifyTrainingResume()
    {
        mCountDownPanel.Pause = false;
        Debug.Log("OnNotifyTrainingResume");
    }
    protected virtual void OnNotifyTrainingUnsuccessfully()
    {
        mCountDownPanel.Pause = true;

        mFailurePanel.UseTime = mCountDownPanel.UseTime;
        // A missing record reads as 9999.
        mFailurePanel.RecordTime = (int)Singleton<UserData>.Instance.GetValue(this.GetPageNum().ToString() + "_Record", 9999);
        mFailurePanel.Show(0);

        Common.PlaySoundEffect("Common:failure");
        Common.PlaySoundEffect("Common:003");
        Common.PlaySoundEffect("Common:failure_01");
        Debug.Log("OnNotifyTrainingUnsuccessfully");
    }
    protected virtual void OnNotifyTrainingSuccessfully()
    {
        bool isNewRecord = false;

        mCountDownPanel.Pause = true;

        mSuccessPanel.UseTime = mCountDownPanel.UseTime;
        mSuccessPanel.RecordTime = (int)Singleton<UserData>.Instance.GetValue(this.GetPageNum().ToString() + "_Record", 9999);
        // Example: UseTime 42 against a stored 50 is a new record, so with RewardsValue 3 the
        // effect grants 4 hearts and 42 is saved in its callback.
        isNewRecord = mSuccessPanel.UseTime < mSuccessPanel.RecordTime;

        // Record saving, sounds and the success panel all wait for the heart effect to finish.
        HeartEffectPanel.ShowEffect(this.GetRewardCount() + (isNewRecord?1:0), mHeartPanel, () => {

            if (isNewRecord)
            {   //打破纪录
                Singleton<UserData>.Instance.SetValue(this.GetPageNum().ToString() + "_Record", mSuccessPanel.UseTime);
                Common.PlaySoundEffect("Common:news");
            }
            else if (this.GetPageNum() == PageNumber.P011)
            {   //沾水
                Common.PlaySoundEffect("P011:009");
            }
            else if (this.GetPageNum() == PageNumber.P012)
            {   //拉保管
                Common.PlaySoundEffect("P012:007");
            }
            else if (this.GetPageNum() == PageNumber.P013)
            {   //梯子
                Common.PlaySoundEffect("P013:008");
            }

            Common.PlaySoundEffect("Common:001");
            mSuccessPanel.Show(0);
        });
        Debug.Log("OnNotifyTrainingSuccessfully");
    }
    protected virtual int OnNotifyGetTrainingDuration()
    {
        // The template duration is truncated toward zero by the int cast.
        return (int)MissionTemplate.Tem(this.GetPageNum()).GameDuration;
    }
    protected virtual int OnNotifyGetTrainingTargetCount()
    {
        // Default target count; subclasses override it for other counts.
        return 6;
    }
    protected override void OnNotifyGameCompleted()
    {
        // Undoes the touch block CompleteGame set, so the success panel can be tapped.
        this.SetSceneTouchEnable(true);
        this.OnNotifyTrainingSuccessfully();
    }
    protected override PageNumber GetPageNum()
    {
        // Subclasses must override this; the base only logs an error and falls back to P011.
        Debug.LogError("Must Override Me!");
        return PageNumber.P011;
    }
}
