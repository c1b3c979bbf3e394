// Stand-in for NGUI (UITweener, TweenAlpha, TweenPosition, TweenRotation): a tween component moves its value from
// `from` to `to` over `duration` seconds, after `delay`, a step each frame in Update by Time.deltaTime while enabled.
// A Once tween stops at its end, switches itself off and runs its onFinished delegates; a Loop tween starts over.
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Style { Once, Loop }

    public Style style = Style.Once;
    public float delay = 0f;
    public float duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    float mFactor = 0f;
    float mDirection = 1f;
    bool mStarted = false;
    float mStartTime = 0f;

    public void PlayForward()
    {
        Play(true);
    }

    // Plays on from where the tween stands, towards `to` (forward) or back towards `from`.
    public void Play(bool forward)
    {
        mDirection = forward ? 1f : -1f;
        enabled = true;
    }

    void Update()
    {
        if (!mStarted)
        {
            mStarted = true;
            mStartTime = Time.time + delay;
        }
        if (Time.time < mStartTime)
        {
            return;
        }
        mFactor += mDirection * (duration > 0f ? Time.deltaTime / duration : 1f);
        if (style == Style.Loop)
        {
            mFactor -= (float)Math.Floor(mFactor);
            OnUpdate(mFactor);
            return;
        }
        if ((mDirection > 0f && mFactor < 1f) || (mDirection < 0f && mFactor > 0f))
        {
            OnUpdate(mFactor);
            return;
        }
        mFactor = Mathf.Clamp(mFactor, 0f, 1f);
        OnUpdate(mFactor);
        enabled = false;
        EventDelegate.Execute(onFinished);
    }

    // Sets the tweened value at factor (0: from, 1: to).
    protected abstract void OnUpdate(float factor);
}

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    protected override void OnUpdate(float factor)
    {
        UIRect rect = GetComponent<UIRect>();
        if (rect != null)
        {
            rect.alpha = Mathf.Lerp(from, to, factor);
        }
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor)
    {
        transform.localPosition = Vector3.Lerp(from, to, factor);
    }
}

// Turns through the Euler angles between from and to (so a turn of 360 or more degrees is possible).
public class TweenRotation : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor)
    {
        Vector3 e = Vector3.Lerp(from, to, factor);
        transform.localRotation = Quaternion.Euler(e.x, e.y, e.z);
    }
}
