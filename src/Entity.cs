/*
 * Wraps the legacy Animation component. PlayAnimation cross-fades to a clip and records its name,
 * and Update reports that clip as completed once it stops or passes a set fraction of its length,
 * raising two events and a virtual hook. Subclasses add per-frame work through OnTick.
 */
using UnityEngine;

public class Entity : MonoBehaviour
{
    protected string mCurrentAnimationName = string.Empty;
    /// <summary>
    /// Completion threshold as a fraction of clip length: with 0.9, a 2 second clip is reported
    /// complete at 1.8 seconds.
    /// </summary>
    protected float mMaxAniCompletedProcess = 0.9f;
    protected float mAnimationSpeed = 1.0f;
    protected string mDelayAniName = string.Empty;
    protected WrapMode mDelayMode = WrapMode.Loop;

    public delegate void AnimationCompleted();
    public event AnimationCompleted OnAnimationCompleted;

    public delegate void AnimationCompletedWithName(string name, Entity sender);
    public event AnimationCompletedWithName OnAnimationCompletedWithName;

    public float AnimationSpeed
    {
        get
        {
            return mAnimationSpeed;
        }

        set
        {
            mAnimationSpeed = value;

            if (mCurrentAnimationName != string.Empty)
            {
                // The new speed also applies to the clip already playing, not only to later ones.
                animation[mCurrentAnimationName].speed = mAnimationSpeed;
            }
        }
    }

    void Update()
    {
        if ((animation != null) && (mCurrentAnimationName != string.Empty))
        {
            // A looping clip keeps IsPlaying true, so for it only the time ratio ends the clip.
            if (!animation.IsPlaying(mCurrentAnimationName) || (mMaxAniCompletedProcess <= animation[mCurrentAnimationName].time / animation[mCurrentAnimationName].length))
            {
                string name = mCurrentAnimationName;
                // The name is cleared before the callbacks run, so a clip started by a handler is
                // not wiped by the clear.
                mCurrentAnimationName = string.Empty;

                if (OnAnimationCompleted != null)
                {
                    OnAnimationCompleted();
                }

                if (OnAnimationCompletedWithName != null)
                {
                    OnAnimationCompletedWithName(name, this);
                }

                OnNotifyAnimationCompleted(name);
            }
        }

        OnTick();
    }

    protected virtual void OnTick()
    {

    }

    protected virtual void OnNotifyAnimationCompleted(string name)
    {

    }

    protected void DelayPlay()
    {
        PlayAnimation(mDelayAniName, mDelayMode, 0.1f, 0.9f);
    }

    public void DelayPlayAnimation(float delay, string name, WrapMode wm)
    {
        mDelayMode = wm;
        mDelayAniName = name;
        // Invoke calls DelayPlay by name; a second call before the delay ends overwrites the
        // stored name and mode, which both pending calls then use.
        Invoke("DelayPlay", delay);
    }

    public virtual void PlayAnimation(string name, float fadelength, float maxAniCompletedProcess = 0.9f)
    {
        PlayAnimation(name, WrapMode.Once, fadelength, maxAniCompletedProcess);
    }

    public virtual void PlayAnimation(string name, WrapMode wm, float fadelength, float maxAniCompletedProcess = 0.9f)
    {
        if (animation != null)
        {
            animation.CrossFade(name, fadelength);
            mMaxAniCompletedProcess = maxAniCompletedProcess;
            animation.wrapMode = wm;
            animation[name].speed = mAnimationSpeed;
            mCurrentAnimationName = name;
        }
    }

    public virtual void StopAnimation()
    {
        if (animation != null)
        {
            animation.Stop();
        }
    }

    public bool IsPlaying()
    {
        return animation != null ? animation.isPlaying : false;
    }
}
