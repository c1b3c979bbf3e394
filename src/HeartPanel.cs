/*
 * Shows and changes the player's heart count, which is kept in UserData under "HeartCount". Plus
 * and Minus write the new total at once, then fly a copy of the label showing the change; when the
 * copy's animation ends, the counter on the real label is given the new total to count towards.
 * Show and Hide fade the whole panel, Shake starts an endless pulse, and DoGuide reveals the hint
 * finger.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class HeartPanel : MonoBehaviour
{
    // change in inspector
    public UILabel Label;
    public UIWidget Widget;
    public GameObject Content;
    public GameObject Finger;
    
    protected JumpyNumber mJumpNumber;

    void Start()
    {
        Label.text = GetHeartCount().ToString();
        Widget.alpha = 0.0f;

        // Current and target values both start at the stored count, so nothing counts on first
        // display; later changes set only the target.
        mJumpNumber = Label.gameObject.AddComponent<JumpyNumber>();
        mJumpNumber.ResultValue = GetHeartCount();
        mJumpNumber.SetCurValue(GetHeartCount());
        mJumpNumber.JumpyFactor = 0.3f;
        mJumpNumber.TickTime = 0.03f;
    }

    public void DoGuide()
    {
        // guide, show finger
        Finger.SetActive(true);
    }

    public void Show(TweenDelegate.TweenCallback onshowed = null)
    {
        // animation 
        TweenParms param = new TweenParms();
        param.Prop("alpha", 1.0f);
        // When no callback is given, null is handed straight to OnComplete.
        param.OnComplete(onshowed);
        HOTween.To(this.Widget, 0.3f, param);
    }

    public void Hide(TweenDelegate.TweenCallback onHided = null)
    {
        // animation 
        TweenParms param = new TweenParms();
        param.Prop("alpha", 0);
        param.OnComplete(onHided);
        HOTween.To(this.Widget, 0.3f, param);
    }

    public void Shake()
    {
        Sequence seq = new Sequence();
        seq.Append(HOTween.To(this.Content.transform, 0.1f, "localScale", Vector3.one * 1.2f));
        seq.Append(HOTween.To(this.Content.transform, 0.1f, "localScale", Vector3.one));
        seq.Append(HOTween.To(this.Content.transform, 0.1f, "localScale", Vector3.one * 1.1f));
        seq.Append(HOTween.To(this.Content.transform, 0.1f, "localScale", Vector3.one));
        // The last step tweens to the scale already reached, which acts as a 3 s pause; a cycle
        // lasts 3.4 s, and a loop count of -1 repeats it indefinitely.
        seq.Append(HOTween.To(this.Content.transform, 3.0f, "localScale", Vector3.one));

        seq.loops = -1;
        seq.Play();
    }

    public void Plus(int count)
    {
        // generate label for fly
        UILabel label = this.GenerateLabel();
        label.color = Color.white;
        label.text = "+" + count.ToString();

        // fly
        DoFly(label);

        // change hearts
        Singleton<UserData>.Instance.SetValue("HeartCount", HeartPanel.GetHeartCount() + count);
    }

    public void Minus(int count)
    {
        UILabel label = this.GenerateLabel();
        label.color = Color.red;
        label.text = "-" + count.ToString();

        // fly
        DoFly(label);

        // change hearts
        Singleton<UserData>.Instance.SetValue("HeartCount", HeartPanel.GetHeartCount() - count);
    }

    public static int GetHeartCount()
    {
        // Static so that code without a panel can read the count; 0 is returned when nothing has
        // been stored.
        return (int)Singleton<UserData>.Instance.GetValue("HeartCount", 0);
    }

    protected void RefreshHeartCount()
    {
        mJumpNumber.ResultValue = GetHeartCount();
    }

    protected void DoFly(UILabel label)
    {
        TweenParms p = new TweenParms();
        p.Prop("localScale", Vector3.one);
        HOTween.To(label.transform, 0.15f, p);

        p = new TweenParms();
        p.Prop("alpha", 1f);
        // After the 0.15 s grow and fade-in, the label rises 30 units and doubles in size over 0.3
        // s while fading out over 0.2 s after a 0.1 s delay; at that point the total is refreshed
        // and the copy destroyed.
        p.OnComplete(() =>
        {
            // p is shared with the enclosing method; reassigning it here is harmless because the
            // first fade was already built from the earlier parameters.
            p = new TweenParms();
            p.Prop("alpha", 0f);
            p.Delay(0.1f);
            p.OnComplete(() =>
            {
                this.RefreshHeartCount();

                Destroy(label.gameObject);
            });
            HOTween.To(label, 0.2f, p);

            p = new TweenParms();
            p.Prop("localPosition", label.transform.localPosition + new Vector3(0, 30, 0));
            HOTween.To(label.transform, 0.3f, p);

            p = new TweenParms();
            p.Prop("localScale", Vector3.one * 2f);
            HOTween.To(label.transform, 0.3f, p);
        });
        HOTween.To(label, 0.15f, p);
    }

    protected UILabel GenerateLabel()
    {
        // copy self
        GameObject copy = (GameObject)MonoBehaviour.Instantiate(Label.gameObject);

        UILabel ret = copy.GetComponent<UILabel>();
        ret.transform.parent = Label.transform.parent;
        ret.transform.localPosition = Label.transform.localPosition;
        ret.transform.localRotation = Label.transform.localRotation;
        // Near-zero scale and alpha are the starting point that DoFly grows and fades in from.
        ret.transform.localScale = Vector3.one * 0.01f;
        ret.alpha = 0.01f;

        // The clone also copied the counter component; removing it leaves the real label as the
        // only one the counter drives.
        Destroy(ret.gameObject.GetComponent<JumpyNumber>());

        return ret;
    }
}
