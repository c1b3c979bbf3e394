/*
 * Animates a hand icon that shows a swipe gesture. Each show method first stops earlier tweens,
 * then runs two endless sequences side by side. One is a 1.1 s blink: 0.3 s fading in, 0.5 s held,
 * 0.3 s fading out. The other is a 1.1 s move: 0.3 s held at the start, then 0.8 s to the end, so
 * the hand fades out just as each swipe finishes. The methods differ only in how they work out the
 * start and end points, and HidePrompt stops both loops and fades the icon out.
 */
using UnityEngine;
using Holoville.HOTween;

public class FingerPromptObject : PromptObject
{
    protected override void Init()
    {
        AddPromptIcon("UI/Common/Atlas/CommonUI", "guide_hand");
        mPromptIcon.color = new Color(1, 1, 1, 0);
    }

    /// <summary>
    /// Swipes 150 units to the right, starting from the target spot plus offset.
    /// </summary>
    public void ShowPrompt(GameObject promptTarget, Vector3 offset)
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
            
        Vector3 moveDirector = new Vector3(150, 0, 0);
        Vector3 endPos = mPromptIcon.transform.localPosition + offset;
        // The icon is put at the start before the loop begins, so the first cycle does not tween
        // from its old spot.
        mPromptIcon.transform.localPosition = endPos;
        seq = new Sequence();
        seq.Append(HOTween.To(mPromptIcon.transform, 0.3f, new TweenParms().Prop("localPosition", endPos)));
        seq.Append(HOTween.To(mPromptIcon.transform, 0.8f, new TweenParms().Prop("localPosition", endPos + moveDirector)));
        seq.loops = -1;
        mPromptPosTweenComponent = seq;
        mPromptPosTweenComponent.PlayForward();
    }

    /// <summary>
    /// Works in world positions and never calls RefreshPrompt, so start must be non-null. The start
    /// position is mapped through the scene camera to screen space and then into the UI camera's
    /// world. Its z is flattened to 0, offset is added, and the hand swipes from there along
    /// moveDirector.
    /// </summary>
    public void ShowPromptObjectWithDirector(GameObject start, Vector3 moveDirector, Vector3 offset, float scale)
    {
        StopAllTweener();

        Vector3 p = UICamera.mainCamera.ScreenToWorldPoint(Camera.main.WorldToScreenPoint(start.transform.position));
        p.z = 0;
        p += offset;
        Vector3 moveTarget = moveDirector + p;
        mPromptIcon.transform.localScale = scale * Vector3.one;

        Sequence seq = new Sequence();
        seq.Append(HOTween.To(mPromptIcon, 0.3f, new TweenParms().Prop("color", Color.white)));
        seq.Append(HOTween.To(mPromptIcon, 0.5f, new TweenParms().Prop("color", Color.white)));
        seq.Append(HOTween.To(mPromptIcon, 0.3f, new TweenParms().Prop("color", new Color(1, 1, 1, 0))));
        seq.loops = -1;
        mPromptColorTweenComponent = seq;
        mPromptColorTweenComponent.PlayForward();

        mPromptIcon.transform.position = p;
        seq = new Sequence();
        seq.Append(HOTween.To(mPromptIcon.transform, 0.3f, new TweenParms().Prop("position", p)));
        seq.Append(HOTween.To(mPromptIcon.transform, 0.8f, new TweenParms().Prop("position", moveTarget)));
        seq.loops = -1;
        mPromptPosTweenComponent = seq;
        mPromptPosTweenComponent.PlayForward();
    }

    /// <summary>
    /// Maps both objects the same way as ShowPromptObjectWithDirector, then swipes the hand from
    /// start plus offsetStart to end plus offsetEnd.
    /// </summary>
    public void ShowPromptObjectToObject(GameObject start, GameObject end, Vector3 offsetStart, Vector3 offsetEnd, float scale)
    {

        StopAllTweener();
        Vector3 p1 = UICamera.mainCamera.ScreenToWorldPoint(Camera.main.WorldToScreenPoint(start.transform.position));
        p1.z = 0;
        p1 += offsetStart;

        Vector3 p2 = UICamera.mainCamera.ScreenToWorldPoint(Camera.main.WorldToScreenPoint(end.transform.position));
        p2.z = 0;
        p2 += offsetEnd;

        mPromptIcon.transform.localScale = scale * Vector3.one;

        Sequence seq = new Sequence();
        seq.Append(HOTween.To(mPromptIcon, 0.3f, new TweenParms().Prop("color", Color.white)));
        seq.Append(HOTween.To(mPromptIcon, 0.5f, new TweenParms().Prop("color", Color.white)));
        seq.Append(HOTween.To(mPromptIcon, 0.3f, new TweenParms().Prop("color", new Color(1, 1, 1, 0))));
        seq.loops = -1;
        mPromptColorTweenComponent = seq;
        mPromptColorTweenComponent.PlayForward();

        mPromptIcon.transform.position = p1;
        seq = new Sequence();
        seq.Append(HOTween.To(mPromptIcon.transform, 0.3f, new TweenParms().Prop("position", p1)));
        seq.Append(HOTween.To(mPromptIcon.transform, 0.8f, new TweenParms().Prop("position", p2)));
        seq.loops = -1;
        mPromptPosTweenComponent = seq;
        mPromptPosTweenComponent.PlayForward();
    }

    /// <summary>
    /// Swipes in the opposite direction. The hand starts at spot plus offset plus moveOffset and
    /// slides back to spot plus offset. With a moveOffset of (150, 0, 0), it moves 150 units from
    /// right to left.
    /// </summary>
    public void ShowPromptRightToLeft(GameObject promptTarget, Vector3 offset, Vector3 moveOffset)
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

        Vector3 endPos = mPromptIcon.transform.localPosition + offset;
        mPromptIcon.transform.localPosition = endPos + moveOffset;
        seq = new Sequence();
        seq.Append(HOTween.To(mPromptIcon.transform, 0.3f, new TweenParms().Prop("localPosition", endPos + moveOffset)));
        seq.Append(HOTween.To(mPromptIcon.transform, 0.8f, new TweenParms().Prop("localPosition", endPos)));
        seq.loops = -1;
        mPromptPosTweenComponent = seq;
        mPromptPosTweenComponent.PlayForward();
    }

    /// <summary>
    /// Forwards to the offset overload with a zero offset, so the base call gives the rightward
    /// swipe.
    /// </summary>
    public override void ShowPrompt(GameObject promptTarget, float scale)
    {
        ShowPrompt(promptTarget, Vector3.zero);
	}
    
    public override void HidePrompt()
    {
        StopAllTweener();
        TweenParms param = new TweenParms();
        param.Prop("color", new Color(1, 1, 1, 0));
        mPromptColorTweenComponent = HOTween.To(mPromptIcon, 0.3f, param);
    }
}
