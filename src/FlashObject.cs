/*
 * Fades the renderer's material to the From colour, then loops it between To and From without end.
 * On destroy it stops the loop and fades the material to To.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class FlashObject : MonoBehaviour
{
    public Color From = Color.white;
    public Color To = new Color(1.0f, 1.0f, 1.0f, 0.0f);
    public float Flash = 0.6f;
    protected Material mMat;
    protected Sequence mSeq;

    void Start()
    {
        // Reading renderer.material gives this object its own material instance, so the tween does
        // not change other objects that share the material.
        mMat = gameObject.renderer != null && gameObject.renderer.material != null ? gameObject.renderer.material : null;

        if (mMat)
        {
            // Earlier tweens on the material are cleared first.
            HOTween.Kill(mMat);
            TweenParms parms = new TweenParms();
            parms.Prop("color", From);
            parms.OnComplete(delegate()
                {
                    mSeq = new Sequence();
                    mSeq.Append(HOTween.To(mMat, Flash, new TweenParms().Prop("color", To)));
                    mSeq.Append(HOTween.To(mMat, Flash, new TweenParms().Prop("color", From)));
                    // A value of -1 loops without end.
                    mSeq.loops = -1;
                    mSeq.PlayForward();
                });
            HOTween.To(mMat, Flash, parms);
        }
    }

    void OnDestroy()
    {
        if (mSeq != null)
        {
            mSeq.Kill();
        }

        if (mMat)
        {
            HOTween.Kill(mMat);
            HOTween.To(mMat, Flash, "color", To);
        }
    }
}
