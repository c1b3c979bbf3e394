/*
 * Builds a horizontal strip of medal items inside a scroll view, one item per entry of
 * MedalTemplate.Dic(), and lets a button slide the strip down and back. Drag events from every
 * item are passed on through this component's OnMedalTouchEnd and OnMedalMoving events. Toggling
 * the shrink state animates the content and the button, then raises OnShrink with the new state.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;

public class Medalbox : MonoBehaviour
{
    public GameObject Content;
    public UIButton ShrinkButton;
    public UIScrollView ScrollView;
    public delegate void EventShrink(bool b);
    public event EventShrink OnShrink;
    public event DragObject.EventTouchEnd OnMedalTouchEnd;
    public event DragObject.EventMoving OnMedalMoving;
    protected bool mIsShrinked;
    protected List<MedalItem> mMedalItems;
    void Start()
    {
        InitMedalItem();
    }
    public void OnClickShrink()
    {
        // The state is flipped first, so Shrink and OnShrink both receive the new value.
        mIsShrinked = !mIsShrinked;

        Shrink(mIsShrinked);
        if (OnShrink != null)
        {
            OnShrink(mIsShrinked);
        }
    }   
    public void RefreshItem()
    {
        for (int i = 0; i < mMedalItems.Count; ++i)
        {
            mMedalItems[i].Dirty();
        }
    }
    protected void Shrink(bool isshrinked)
    {
        // Running tweens on both transforms are killed first, so a quick second click does not
        // fight a half-finished animation.
        HOTween.Kill(Content.transform);
        HOTween.Kill(ShrinkButton.gameObject.transform);
        TweenParms tp = new TweenParms();
        tp.Prop("localPosition", new Vector3(0, isshrinked ? -128 : 0, 0));
        tp.Ease(EaseType.EaseInOutBack);
        HOTween.To(Content.transform, isshrinked ? 0.6f : 0.6f, tp);
        tp = new TweenParms();
        tp.Prop("localRotation", new Vector3(0, 0, isshrinked ? 180 : 0));
        tp.Ease(EaseType.Linear);
        // The button turns 0.4 seconds into the 0.6-second slide and takes 0.2 seconds, so both
        // animations end together.
        tp.Delay(0.4f);
        HOTween.To(ShrinkButton.gameObject.transform, 0.2f, tp);
    }
    protected void InitMedalItem()
    {
        var dic = MedalTemplate.Dic();
        mMedalItems = new List<MedalItem>();
        MedalItem item;
        float x = 0;
        foreach (var e in dic)
        {
            item = MedalItem.Generate(ScrollView.gameObject);
            mMedalItems.Add(item);
            item.MedalID = e.Key;
            item.gameObject.transform.localPosition = new Vector3(x, 0, 0);
            // Adding a delegate copies its current invocation list, so handlers subscribed to this
            // class's events after this line never reach items already created.
            item.OnMedalTouchEnd += OnMedalTouchEnd;
            item.OnMedalMoving += OnMedalMoving;
            // Each item is placed right after the one before it: its measured widget width is
            // added to the running x.
            x += NGUIMath.CalculateRelativeWidgetBounds(item.gameObject.transform).size.x;
        }
        WJNGUITools.ScrollViewAutoScroll(ScrollView, 3, 0.3f);
    }
}
