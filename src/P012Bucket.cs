/*
 * Builds one pour target: a water bucket, placed on an animated conveyor in half of the cases,
 * whose fluid surface rises while particle collisions keep arriving. Each collision opens a 0.3 s
 * window during which Update lifts the surface at 0.1 per second. At height 0.3 the bucket
 * finishes, stops the conveyor, shows a tip, raises OnPourCompleted once and spawns a particle
 * effect. LetBucketMove starts the conveyor's back-and-forth run between its start and end
 * markers.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class P012Bucket : MonoBehaviour {

	public delegate void EventPourCompleted(P012Bucket bucket);
	public EventPourCompleted OnPourCompleted;
	
	protected GameObject mBucket;
	protected LBFluidWave mFluidWave;
    protected GameObject mConveyor;
    protected Animator mConAni;
    protected GameObject mStartPos;
    protected GameObject mEndPos;
    protected bool mIsConveyor;
    protected float mAddWaveDuration;
    protected bool mIsCompleted;

	/// <summary>
	/// Creates a child named Bucket on the parent's layer at 1.3 scale and attaches this component;
	/// the visuals are built later in Start.
	/// </summary>
	public static P012Bucket Generate(GameObject parent)
	{
		return new GameObject("Bucket")
		{
			layer = parent.layer,
			transform = 
			{
				parent = parent.transform,
				localScale = Vector3.one * 1.3f,
				localRotation = Quaternion.identity,
				localPosition = Vector3.zero,
			}
		}.AddComponent<P012Bucket>();
	}
	
	void Start(){
        // Integer Random.Range(0, 2) returns 0 or 1, so half of the buckets use the conveyor.
        mIsConveyor = Random.Range(0, 2) > 0;
        if (mIsConveyor)
        {
            mConveyor = WJUtils.InstantiatePrefab("Scene/P012/prefab/conveyor", gameObject);
            mStartPos = mConveyor.FindGameObjectByNameInAllChildren("start");
            mEndPos = mConveyor.FindGameObjectByNameInAllChildren("end");
            mBucket = WJUtils.InstantiatePrefab("Scene/P012/prefab/waterBucket", mConveyor);
            mConAni = mConveyor.GetComponent<Animator>();
            // The conveyor animation stays frozen and the bucket sits at a random point between
            // the markers until LetBucketMove.
            mConAni.speed = 0;
            mBucket.transform.localPosition = Vector3.Lerp(mStartPos.transform.localPosition, mEndPos.transform.localPosition, Random.Range(0f, 1f));    
        }
        else
        {
            mBucket = WJUtils.InstantiatePrefab("Scene/P012/prefab/waterBucket", gameObject);
        }
		
      
		mBucket.transform.localScale = Vector3.one * 2.0f;
		
		mFluidWave = AddFluidWave(mBucket);
	}

    private void Update()
    {
        // Starts at 0, so it goes negative on the first frame and the first collision can add a
        // wave.
        mAddWaveDuration -= Time.deltaTime;
        if (mAddWaveDuration > 0 && !mIsCompleted)
        {
            float val = mFluidWave.BaseHeight + Time.deltaTime * 0.1f;
            // Capped at exactly 0.3, which meets the completion check in OnBucketCollision; from
            // the initial 0.1 this takes 2 s of open windows, at least seven 0.3 s windows.
            val = Mathf.Min(0.3f, val);
            mFluidWave.BaseHeight = val;
        }
    }

    public void LetBucketMove()
    {
        if (mIsConveyor)
        {
            mConAni.speed = 1;
            MoveBucketToEnd();
        }
    }

    protected void MoveBucketToEnd()
    {
        mConAni.Play("ToRight", 0);
        MoveBucketTo(mEndPos, ()=>
            {
                   MoveBucketToStart();
            });
    }

    protected void MoveBucketToStart()
    {
        mConAni.Play("ToLeft", 0);
        MoveBucketTo(mStartPos, () =>
            {
                   MoveBucketToEnd();
            });
    }

    protected void MoveBucketTo(GameObject go, TweenDelegate.TweenCallback callback)
    {
        // Duration equals distance, so the bucket moves at one local unit per second from any
        // position; killing the previous tween keeps a single move active.
        var duration = (mBucket.transform.localPosition - go.transform.localPosition).magnitude;

        HOTween.Kill(mBucket.transform);
        var tweenParms = new TweenParms();
        tweenParms.Prop("localPosition", go.transform.localPosition);
        tweenParms.OnComplete(callback);
        tweenParms.Ease(EaseType.Linear);
        HOTween.To(mBucket.transform, duration, tweenParms);
    }

    /// <summary>
    /// Freezing the animator and killing the bucket's tween ends the endless end/start loop.
    /// </summary>
    protected void Finish()
    {
        GameObject tip = WJUtils.InstantiatePrefab("Scene/P012/prefab/WaterTip", mBucket);
        tip.transform.localPosition = new Vector3(0, -0.2f, -0.3f);
        HOTween.To(tip.transform, 0.3f, "localPosition", new Vector3(0, 0.45f, -0.3f), false, EaseType.EaseOutBack, 0);
        if (mIsConveyor)
        {
            mConAni.speed = 0;
            HOTween.Kill(mBucket.transform);
        }
    }
	
	protected LBFluidWave AddFluidWave(GameObject bucket)
	{
		var fluid = new GameObject();
		fluid.name = "FluidWave";
		
		fluid.transform.parent = bucket.transform;
		fluid.transform.localScale = Vector3.one;
		fluid.transform.localRotation = Quaternion.identity;
		fluid.transform.localPosition = new Vector3(0,0.1f,0);
		
		var wave = fluid.AddComponent<LBFluidWave>();
		wave.PrecisionCircle = 8;
		wave.Precision = 10;
		wave.BaseHeight = 0.1f;
		
		for (int i = 0; i < 2; ++i)
			wave.AddWaveInLocalPosition(new Vector2(Random.Range(-0.2f, 0.2f),Random.Range(-0.2f, 0.2f)), 0.2f, 0.015f, 5, 0, -1, 0.1f, 5);
		
		wave.gameObject.AddComponent<ParticleCollision>()
			.OnCollision += OnBucketCollision;

		return wave;
	}

	protected void OnBucketCollision(ParticleSystem.CollisionEvent info)
	{
		// Ripples are added at most once per 0.3 s window, and each one reopens the window for
		// Update.
		if (mAddWaveDuration < 0)
		{
			mFluidWave.AddWaveInWorldPosition(info.intersection, 0.5f, 0.06f, 6f, 0, 1, 0.1f, 5);
			mAddWaveDuration = 0.3f;
		}

		if (!Common.IsPlaySoundEffect("P012:003"))
			Common.PlaySoundEffect("P012:003");

		// mIsCompleted lets this run once; completion is only checked on a collision, not in
		// Update.
		if (!mIsCompleted && mFluidWave.BaseHeight >= 0.3f)
		{
			mIsCompleted = true;
			
			Finish();
            if (OnPourCompleted != null)
            {
                OnPourCompleted(this);
            }
			
			ParticleControl.Generate(mBucket, new Vector3(0,0.6f,0), "bucket");
		}
	}
}
