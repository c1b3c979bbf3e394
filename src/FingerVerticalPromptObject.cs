/*
 * Finger prompt whose scale-taking ShowPrompt swipes downward instead of to the right, with the
 * same 1.1 s blink.
 */
using UnityEngine;
using Holoville.HOTween;

public class FingerVerticalPromptObject : FingerPromptObject
{
    public override void ShowPrompt(GameObject promptTarget, float scale)
    {
        if (promptTarget == null)
        {
            return;
        }

        RefreshPrompt(promptTarget);
        StopAllTweener();

        Sequence seq = new Sequence();
        seq.Append(HOTween.To(mPromptIcon, 0.3f, new TweenParms().Prop("color", Color.white)));
        seq.Append(HOTween.To(mPromptIcon, 0.5f, new TweenParms().Prop("color", Color.white)));
        seq.Append(HOTween.To(mPromptIcon, 0.3f, new TweenParms().Prop("color", new Color(1, 1, 1, 0))));
        seq.loops = -1;
        mPromptColorTweenComponent = seq;
        mPromptColorTweenComponent.PlayForward();

        // The hand starts half the 150-unit span above the spot and ends half below it. For a spot
        // at local y 0, it holds at y 75 for 0.3 s, then moves to y -75 in 0.8 s.
        Vector3 moveDirector = new Vector3(0, 150, 0);
        Vector3 endPos = mPromptIcon.transform.localPosition;
        endPos.y += moveDirector.y / 2;
        mPromptIcon.transform.localPosition = endPos;
        seq = new Sequence();
        seq.Append(HOTween.To(mPromptIcon.transform, 0.3f, new TweenParms().Prop("localPosition", endPos)));
        seq.Append(HOTween.To(mPromptIcon.transform, 0.8f, new TweenParms().Prop("localPosition", endPos - moveDirector)));
        seq.loops = -1;
        mPromptPosTweenComponent = seq;
        mPromptPosTweenComponent.PlayForward();
    }
}
