/*
 * Shows the success popup. The player cheers, and BestTime and DoneTime count up from zero. A
 * UseTime shorter than RecordTime counts as a new record and brings in a badge with a sound. Two
 * seconds after the panel finishes showing, the OK button pops in. The caller sets UseTime and
 * RecordTime before then; both default to 9999.
 */
using Holoville.HOTween;
using UnityEngine;

public class SuccessPanel : PopupBoxBase
{
    #region Resource编辑

    public JumpyNumber BestTime;
    public JumpyNumber DoneTime;
    public UISprite NewRecord;
    public UIButton BtnOk;

    #endregion

    #region 成员

    protected GameObject mCharacterRoot;

    public int UseTime { get; set; }

    public int RecordTime { get; set; }

    #endregion

    #region 重写 OnWidgetReady

    protected override void SuperAwake()
    {
        base.SuperAwake();
        this.UseTime          = 9999;
        this.RecordTime       = 9999;
    }

    protected override void SuperStart()
    {
        base.SuperStart();
        // 初始值修改....其他界面的 值会影响这里的值
        this.BestTime.ResultValue = 0;
        this.DoneTime.ResultValue = 0;
        // The short 0.03 s ticks make both counters run fast at first; the used-time counter is
        // slowed to 0.15 s in OnShowedOver.
        this.BestTime.TickTime = 0.03f;
        this.DoneTime.TickTime = 0.03f;
        this.NewRecord.gameObject.SetActive(false);
        this.BtnOk.gameObject.SetActive(false);

        // 生成角色
        this.mCharacterRoot = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "Character");
        Entity playerEntity = Singleton<GameManager>.Instance.GeneratePlayer(this.mCharacterRoot);
        playerEntity.PlayAnimation("Cheer02", WrapMode.Loop, 0.1f, 0.9f);
        WJUtils.SetShader(playerEntity.gameObject, Shader.Find("Unlit/Texture"));
    }

    protected override void OnShowedOver()
    {
        base.OnShowedOver();
        // Example: UseTime 42 against RecordTime 55 is a record, so both counters head to 42 and
        // the badge appears. Equal times are not a record, and the stored best is shown instead.
        if (this.UseTime < this.RecordTime)
        {
            this.BestTime.ResultValue = this.UseTime;
            this.DoneTime.ResultValue = this.UseTime;
            // 破记录了
            this.NewRecord.gameObject.SetActive(true);
            this.NewRecord.alpha                      = 0;
            // The badge starts transparent at three times its size, then shrinks to normal over
            // 0.3 s while fading in over 0.15 s.
            this.NewRecord.gameObject.transform.localScale = Vector3.one * 3;
            // 动画
            TweenParms parms = new TweenParms();
            parms.Prop("localScale", Vector3.one);
            parms.Ease(EaseType.EaseOutBack);
            HOTween.To(this.NewRecord.transform, 0.3f, parms);

            parms = new TweenParms();
            parms.Prop("alpha", 1f);
            parms.Ease(EaseType.EaseOutBack);
            HOTween.To(this.NewRecord, 0.15f, parms);

            Common.PlaySoundEffect("Common:002");
        }
        else
        {
            this.BestTime.ResultValue = this.RecordTime;
            this.DoneTime.ResultValue = this.UseTime;
        }
        this.DoneTime.TickTime = 0.15f;
        this.DoneTime.JumpyFactor = 0.1f;
        // OnFinish is called by name through Invoke, so renaming it stops the OK button from
        // appearing.
        Invoke("OnFinish", 2);
    }

    protected void OnFinish()
    {
        this.BtnOk.gameObject.SetActive(true);

        this.BtnOk.gameObject.transform.localScale = Vector3.one * 0.3f;
        TweenParms parms = new TweenParms();
        parms.Prop("localScale", Vector3.one);
        parms.Ease(EaseType.EaseOutBack);
        HOTween.To(this.BtnOk.transform, 0.3f, parms);
        UISprite sprite = this.BtnOk.gameObject.GetComponent<UISprite>();
        sprite.alpha = 0;
        HOTween.To(sprite, 0.3f, "alpha", 1f);
    }

    #endregion
}
