/*
 * Blinks a hand icon at a target. ShowPrompt places the icon, shifts it by offset and loops a
 * fade-in, hold and fade-out. HidePrompt stops that loop and fades the icon out.
 */
using UnityEngine;
using Holoville.HOTween;

public class FingerClickPromptObject : PromptObject
{
    protected override void Init()
    {
        AddPromptIcon("UI/P004/Atlas/P004", "cow_hand");
        mPromptIcon.color = new Color(1, 1, 1, 0);
    }

    public void ShowPrompt(GameObject promptTarget, Vector3 offset)
    {
        if (promptTarget == null)
        {
            return;
        }

        RefreshPrompt(promptTarget);
        StopAllTweener();

        // The offset is added after RefreshPrompt has placed the icon, so it is relative to the
        // target spot.
        mPromptIcon.gameObject.transform.localPosition += offset;
        Sequence seq = new Sequence();
        // One blink lasts 1.1 s: 0.3 s fading in, 0.5 s held at white, 0.3 s fading out.
        seq.Append(HOTween.To(mPromptIcon, 0.3f, new TweenParms().Prop("color", Color.white)));
        seq.Append(HOTween.To(mPromptIcon, 0.5f, new TweenParms().Prop("color", Color.white)));
        seq.Append(HOTween.To(mPromptIcon, 0.3f, new TweenParms().Prop("color", new Color(1, 1, 1, 0))));
        seq.loops = -1;
        mPromptColorTweenComponent = seq;
        mPromptColorTweenComponent.PlayForward();
    }

    public override void HidePrompt()
    {
        StopAllTweener();
        TweenParms param = new TweenParms();
        param.Prop("color", new Color(1, 1, 1, 0));
        mPromptColorTweenComponent = HOTween.To(mPromptIcon, 0.3f, param);
    }
}
