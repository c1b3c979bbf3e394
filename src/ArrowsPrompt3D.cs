/*
 * Builds a 3D arrow marker. Unity runs Awake during AddComponent, so when Generate returns, the
 * arrow head, its particle effect and two endless tweens already exist. The arrow starts fully
 * transparent but is already bobbing and turning. Show only reparents it, fades it in and starts
 * the particles, and Hide fades it out and stops them.
 */
using UnityEngine;
using Holoville.HOTween;

public class ArrowsPrompt3D : MonoBehaviour
{
    protected GameObject mArrowHead;
    protected ParticleControl mParticle;
    protected Sequence mPosSeq;
    protected Sequence mRotateSeq;

    public static ArrowsPrompt3D Generate()
    {
        var newGO = new GameObject();
        var retv = newGO.AddComponent<ArrowsPrompt3D>();
        newGO.name = "_prompt";

        return retv;
    }

    void OnDestroy()
    {
        // Both sequences loop without end (loops = -1), so they are killed when this object is
        // destroyed.
        if (mPosSeq != null)
        {
            mPosSeq.Kill();
        }
        if (mRotateSeq != null)
        {
            mRotateSeq.Kill();
        }
    }

    void Awake()
    {
        float offsetY = 0.4f;
        mArrowHead = WJUtils.InstantiatePrefab("Entity/Prefab/ArrowHead", gameObject, true);
        mArrowHead.transform.localRotation = Quaternion.Euler(180f, 0f, 0f);
        mArrowHead.transform.localPosition = new Vector3(0f, offsetY, 0f);
        // Alpha 0 keeps the head invisible until Show fades it to white.
        mArrowHead.renderer.material.color = new Color(1f, 1f, 1f, 0f);

        mParticle = ParticleControl.Generate(this.gameObject, Vector3.zero, "ArrowHead");
        mParticle.IsAutoDestroy = false;
        // The particles are stopped right away, so they only play between Show and Hide.
        mParticle.Stop();

        // One bob cycle lasts 0.95 s: 0.15 s held at y 0.4, 0.4 s up to y 0.9, then 0.4 s back to
        // y 0.4.
        mPosSeq = new Sequence();
        mPosSeq.Append(HOTween.To(mArrowHead.transform, 0.15f, new TweenParms()
                                        .Prop("localPosition", new Vector3(0f, offsetY, 0f))));
        mPosSeq.Append(HOTween.To(mArrowHead.transform, 0.4f, new TweenParms()
                                        .Prop("localPosition", new Vector3(0f, 0.5f + offsetY, 0f))));
        mPosSeq.Append(HOTween.To(mArrowHead.transform, 0.4f, new TweenParms()
                                        .Prop("localPosition", new Vector3(0f, offsetY, 0f))));
        
        mPosSeq.loops = -1;
        mPosSeq.Play();

        mRotateSeq = new Sequence();
        // The true flag makes the value relative, so each 2 s loop turns the head 180 degrees
        // about Y from where it started.
        mRotateSeq.Append(HOTween.To(mArrowHead.transform, 2f, new TweenParms()
                                        .Prop("localRotation", new Vector3(0f, 180f, 0f), true)));
        mRotateSeq.loops = -1;
        mRotateSeq.Play();
    }

    public void Show(GameObject parent, Vector3 offset)
    {
        gameObject.transform.parent = parent.transform;
        gameObject.transform.localPosition = offset;
        gameObject.transform.localScale = Vector3.one;
        gameObject.transform.localRotation = Quaternion.identity;

        HOTween.To(mArrowHead.renderer.material, 0.3f, "color", Color.white);

        mParticle.Emit(-1f);
    }

    public void Show(GameObject parent)
    {
        Show(parent, Vector3.zero);
    }

    public void Hide()
    {
        HOTween.To(mArrowHead.renderer.material, 0.3f, "color", new Color(1f, 1f, 1f, 0f));
        mParticle.Stop();
    }
}
