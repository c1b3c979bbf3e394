/*
 * Plays the start-of-level Spine animation at 0.6 speed with a start sound once the panel is
 * shown. It hides when the animation completes and raises OnGo after the hide, so the level starts
 * only after the panel is gone. OnBeginShow and OnBeginHide are overridden as empty, so the base
 * class's begin-show and begin-hide steps are skipped.
 */
using Holoville.HOTween;
using UnityEngine;

public class GameStartPanel : PopupBoxBase
{
    public delegate void EventOnGo();

    // 资源编辑
    public SkeletonAnimation SkelAnimation;

    public event EventOnGo OnGo;

    protected override void OnShowedOver()
    {
        base.OnShowedOver();
        this.SkelAnimation.AnimationName = "animation";
        this.SkelAnimation.timeScale = 0.6f;
        this.SkelAnimation.state.Complete += this.OnAnimationComplete;
        Common.PlaySoundEffect("Common:start");
    }

    protected void OnAnimationComplete(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        this.Hide(null, false);
    }

    protected override void OnHidedOver()
    {
        base.OnHidedOver();
        if (this.OnGo != null)
        {
            this.OnGo();
        }
    }

    // 不调用原函数
    protected override void OnBeginShow()
    {
    }
    protected override void OnBeginHide()
    {
    }
}
