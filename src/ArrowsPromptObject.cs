/*
 * Shows a UI arrow icon over a target. Init loads the icon fully transparent. ShowPrompt places it
 * on the target, lifts it and starts a bob and a fade-in. HidePrompt stops those tweens and fades
 * the icon out.
 */
using UnityEngine;
using Holoville.HOTween;

public class ArrowsPromptObject : PromptObject
{
    protected override void Init()
    {
        AddPromptIcon("UI/P001/Atlas/P001UI", "tip001");
        mPromptIcon.color = new Color(1, 1, 1, 0);

        mPromptIcon.transform.localRotation = new Quaternion(0, 0, Mathf.PI / 2, 0);
    }

    public override void ShowPrompt(GameObject promptTarget, float scale)
    {
        if (promptTarget == null)
        {
            return;
        }

        RefreshPrompt(promptTarget);
        StopAllTweener();

        mPromptIcon.transform.localScale = new Vector3(scale, scale, 1);

        // The icon starts 60 units above its placed spot and bobs between +60 and +45, taking 0.6
        // s each way, forever.
        Sequence seq = new Sequence();
        Vector3 endPos = mPromptIcon.transform.localPosition;
        endPos.y += 60;
        mPromptIcon.transform.localPosition = endPos;
        seq.Append(HOTween.To(mPromptIcon.transform, 0.6f, new TweenParms().Prop("localPosition", endPos + new Vector3(0, -15, 0))));
        seq.Append(HOTween.To(mPromptIcon.transform, 0.6f, new TweenParms().Prop("localPosition", endPos)));
        seq.loops = -1;
        mPromptPosTweenComponent = seq;
        mPromptPosTweenComponent.PlayForward();

        TweenParms param = new TweenParms();
        param.Prop("color", Color.white);
        // Fades in to opaque white over 0.3 s while the bob runs.
        mPromptColorTweenComponent = HOTween.To(mPromptIcon, 0.3f, param);
	}
    
    public override void HidePrompt()
    {
        StopAllTweener();
        TweenParms param = new TweenParms();
        param.Prop("color", new Color(1, 1, 1, 0));
        mPromptColorTweenComponent = HOTween.To(mPromptIcon, 0.3f, param);
    }
}
