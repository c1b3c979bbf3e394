/*
 * Puts an overlay at the screen centre that, once tapped, calls back and then fades itself away.
 * Show instantiates the overlay and stores the callback. Start fades it in and accepts touches
 * only after the fade. A touch runs OnTouch and then FadeOut, which blocks further touches, fades
 * to transparent over 0.3 s and destroys the panel.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class LockPanel : MonoBehaviour
{
    public delegate void EventCallBack();
    public EventCallBack OnTouch;

    public static void Show(EventCallBack onTouched)
    {
        // init from resource
        GameObject copy = WJUtils.InstantiatePrefab("UI/Main/Prefabs/LockPanel", GameObject.Find("Screen_Center"), true);
        LockPanel panel = copy.GetComponent<LockPanel>();

        // Assigned right after instantiation, before Start runs, so the callback is in place
        // before the panel can take a touch.
        panel.OnTouch = onTouched;
    }

	// Use this for initialization
	void Start ()
    {
        this.FadeIn();
	}

    protected void FadeIn()
    {
        DragObject drag = this.gameObject.GetComponent<DragObject>();
        drag.OnTouchBegin += new DragObject.EventTouchBegin(OnTouchBegin);
        // Stays disabled until the 0.3 s fade-in ends, so taps during the fade are ignored.
        drag.enabled = false;

        UIWidget widget = this.gameObject.GetComponent<UIWidget>();
        widget.alpha = 0;

        // animation 
        TweenParms param = new TweenParms();
        param.Prop("alpha", 1);
        param.OnComplete(() =>
            {
                drag.enabled = true;
            });
        HOTween.To(widget, 0.3f, param);
    }

    protected void FadeOut()
    {
        DragObject drag = this.gameObject.GetComponent<DragObject>();
        UIWidget widget = this.gameObject.GetComponent<UIWidget>();
        // Disabling first keeps a second tap during the fade from invoking OnTouch again.
        drag.enabled = false;

        TweenParms param = new TweenParms();
        param.Prop("alpha", 0);
        param.OnComplete(() =>
            {
                Destroy(this.gameObject);
            });
        HOTween.To(widget, 0.3f, param);
    }

    protected bool OnTouchBegin(DragObject sender)
    {
        if (OnTouch != null)
        {
            OnTouch();
        }

        this.FadeOut();
        return false;
    }
}
