/*
 * Drives the level countdown label. Start parks the panel 200 units to the left, and Show slides
 * it in and, when the slide ends, starts Tick once a second. Each unpaused Tick takes one from
 * Duration, adds one to UseTime, plays a warning sound in the last seconds, and at zero stops
 * ticking and raises OnTimeOver. Setting Duration also rewrites the label.
 */
using Holoville.HOTween;
using UnityEngine;

public class CountDownPanel : MonoBehaviour
{
    public delegate void EventTimeOver();

    public UILabel Label;
    protected int mDuration = 120;

    void Start()
    {
        this.Pause = false;
        gameObject.transform.localPosition += new Vector3(-200, 0, 0);
        this.UseTime = 0;
    }

    public event EventTimeOver OnTimeOver;
    // 总持续时间
    public int Duration
    {
        get
        {
            return this.mDuration;
        }

        set
        {
            this.mDuration = value;
            this.Label.text = this.mDuration.ToString();
        }
    }
    // 使用过的时间
    public int UseTime { get; set; }
    // 是否正在暂停计时... 升级界面弹出时暂停.游戏结束时停止
    public bool Pause { get; set; }

    public void Show()
    {
        TweenParms parms = new TweenParms();
        // Show and Hide move 200 units relative to the current position, so the panel returns to
        // the same spot only when they are called in alternation.
        parms.Prop("localPosition", this.gameObject.transform.localPosition + new Vector3(200, 0, 0));
        parms.Ease(EaseType.EaseOutBack);
        parms.OnComplete(delegate()
        {
            // Counting begins only after the slide-in completes, with the first tick one second
            // later.
            this.InvokeRepeating("Tick", 1, 1);
        });
        HOTween.To(this.gameObject.transform, 0.6f, parms);
    }

    public void Hide()
    {
        TweenParms parms = new TweenParms();
        parms.Prop("localPosition", this.gameObject.transform.localPosition + new Vector3(-200, 0, 0));
        parms.Ease(EaseType.EaseOutBack);
        HOTween.To(this.gameObject.transform, 0.6f, parms);
    }

    private void Tick()
    {
        // A paused tick changes nothing, so paused seconds count toward neither Duration nor
        // UseTime.
        if (this.Pause)
        {
            return;
        }
        this.Duration--;
        this.UseTime++;
        // The warning plays once Duration drops below ten, from the tick that reaches 9 through
        // the one that reaches 0, which makes ten plays. Stopping it first restarts the sound each
        // second.
        if (this.Duration < 10)
        {
            Common.StopSoundEffect("P013:011");
            Common.PlaySoundEffect("P013:011");
        }
        if (this.Duration <= 0)
        {
            // 时间耗尽
            this.CancelInvoke("Tick");
            // 发送超时事件
            if (this.OnTimeOver != null)
            {
                this.OnTimeOver();
            }
        }

        this.Label.text = this.Duration.ToString();
    }
}
