/*
 * Finger prompt that fades in once, then bobs up and down at a target without blinking.
 */
using UnityEngine;
using Holoville.HOTween;

public class FingerYoYo : FingerPromptObject
{
    public void ShowPrompt(GameObject promptTarget, float scale, Vector3 offset)
    {
        if (promptTarget == null)
        {
            return;
        }

        RefreshPrompt(promptTarget);
        StopAllTweener();

        Sequence seq = new Sequence();
        mPromptIcon.transform.localScale = scale * Vector3.one;
        // A single 0.3 s fade-in with no loop, so the hand stays visible until HidePrompt.
        seq.Append(HOTween.To(mPromptIcon, 0.3f, new TweenParms().Prop("color", Color.white)));
        mPromptColorTweenComponent = seq;
        mPromptColorTweenComponent.PlayForward();

        Vector3 pos = mPromptIcon.transform.localPosition;
        pos.x += offset.x;
        pos.y += offset.y / 2;
        // x is zeroed so the loop moves only vertically. With offset (20, 100, 0), the hand sits
        // 20 right and 50 up, then moves to 50 down and back, taking 0.8 s each way.
        offset.x = 0f;
        mPromptIcon.transform.localPosition = pos;
        seq = new Sequence();
        seq.Append(HOTween.To(mPromptIcon.transform, 0.8f, new TweenParms().Prop("localPosition", pos - offset)));
        seq.Append(HOTween.To(mPromptIcon.transform, 0.8f, new TweenParms().Prop("localPosition", pos)));
        seq.loops = -1;
        mPromptPosTweenComponent = seq;
        mPromptPosTweenComponent.PlayForward();
    }
}
