/*
 * Runs a training page in which the player aims a water gun at moving buckets, and each finished
 * pour counts as one game target. InitGame builds the six buckets, then the gun and its touch
 * control, then the fireman; the training start, success and failure notifications depend on all
 * of these existing. Touch begin and touch move turn the gun toward the touched point and spray
 * water. Touch end, success and failure stop the spray and swing the gun back to rest. The fireman
 * slides in at the start and out at the end, and is hidden while a snapshot is taken.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;

public class P012Scene : PTraining {
	
	protected GameObject mWaterGun = null;
	protected ParticleSystem mWaterGunEffect = null;	
	protected DragObject mControlDragobject = null;
	protected Entity mFireman = null;
	protected List<P012Bucket> mBuckets = null;
	
	// Use this for initialization
	protected override void SuperAwake () {
		base.SuperAwake();
	}

	protected override void SuperStart() {
		base.SuperStart();
	}
	
	protected override void InitGame() {
		base.InitGame();
		// Order matters: OnNotifyTrainingStart loops over mBuckets and MoveInFireMan tweens
		// mFireman, so both must be built here first.
		InitBucket();
		InitWaterGun();
		InitFireman();
	}

	protected void InitFireman() {
		mFireman = Singleton<GameManager>.Instance.GeneratePlayer(GameObject.Find("FiremanPosition"));
		mFireman.PlayAnimation("Cheer01",WrapMode.Loop,0.1f,0.9f);
		// The fireman starts 3 units below his rest point. MoveInFireMan tweens him to zero and
		// MoveOutFireMan returns him to this same offset.
		mFireman.transform.localPosition = new Vector3(0f,-3.0f,0.0f);
		// The pour callback plays Cheer02 once, and this handler then puts the looping Cheer01
		// back.
		mFireman.OnAnimationCompletedWithName += this.OnFiremanAnimationCompleted;
		WJUtils.SetShader(mFireman.gameObject,Shader.Find("Unlit/Texture"));
	}

	protected void InitBucket() {
		mBuckets = new List<P012Bucket>();
		for(int it = 1;it <= 6;it++) {
			mBuckets.Add(P012Bucket.Generate(GameObject.Find("PlacedPos/Pos" + it)));
		}
	}

	protected void InitWaterGun() {
		mWaterGun = GameObject.Find("fireGun_head");
		// The spray sits one unit forward of the gun head and has no gravity. The
		// AutoDestructParticleSystem component is removed right after it is generated, so only the
		// Play and Stop calls in the touch handlers drive the effect.
		mWaterGunEffect = AutoDestructParticleSystem.Generate(mWaterGun,"Particles/watergun2/watergun2",true);
		mWaterGunEffect.transform.localPosition = new Vector3(0f,0f,1f);
		mWaterGunEffect.gravityModifier = 0f;
		Object.Destroy(mWaterGunEffect.gameObject.GetComponent<AutoDestructParticleSystem>());
		mWaterGunEffect.Stop();
		
		GameObject gunControlObj = GameObject.Find("GunControlObj");
		mControlDragobject = gunControlObj.GetComponent<DragObject>();
		// A DragObject already on the object is reused, and one is added only when none is
		// present.
		if(mControlDragobject == null) {
			mControlDragobject = gunControlObj.AddComponent<DragObject>();
		}
		mControlDragobject.CanDragMove = false;
		mControlDragobject.NoTouchEffect = true;
		mControlDragobject.OnTouchBegin += this.OnTouchWaterGunControlBegin;
		mControlDragobject.OnMoving += this.OnWaterGunControlMoving;
		mControlDragobject.OnTouchEnd += this.OnTouchWaterGunControlEnd;
		// Physics.Raycast skips the Ignore Raycast layer by default, so the aiming ray in
		// TurnWaterGunToTouchPos passes through this control and hits the scene behind it.
		mControlDragobject.gameObject.layer = LayerMask.NameToLayer("Ignore Raycast");
	}

	protected void TurnWaterGunToTouchPos() {
		// Killing the running rotation tween stops move events from stacking tweens. If the ray
		// hits nothing, the gun simply stays where the kill left it.
		HOTween.Kill(mWaterGun.transform);
		RaycastHit hit;
		if(Physics.Raycast(Camera.main.ScreenPointToRay(UICamera.currentTouch.pos),out hit)) {
			Quaternion quat = Quaternion.LookRotation(hit.point - mWaterGun.transform.position);
			HOTween.To(mWaterGun.transform,0.15f,"rotation",quat);
		}
	}

	protected void MoveInFireMan() {
		TweenParms parms = new TweenParms();
		parms.Prop("localPosition",Vector3.zero);
		parms.Ease(EaseType.EaseOutBack);
		HOTween.To(mFireman.transform,0.6f,parms);
	}

	protected void MoveOutFireMan() {
		TweenParms parms = new TweenParms();
		parms.Prop("localPosition",new Vector3(0.0f,-3.0f,0.0f));
		parms.Ease(EaseType.EaseInBack);
		HOTween.To(mFireman.transform,0.6f,parms);
	}
	
	protected bool OnTouchWaterGunControlBegin(DragObject sender) {
		mWaterGunEffect.Play();
		TurnWaterGunToTouchPos();
		Common.PlaySoundEffect("P012:002");
		return false;
	}
	
	protected bool OnWaterGunControlMoving(DragObject sender,Vector2 delta) {
		TurnWaterGunToTouchPos();
		return false;
	}
	
	protected bool OnTouchWaterGunControlEnd(DragObject sender) {
		HOTween.Kill(mWaterGun.transform);
		// Vector3.zero is the gun's resting local rotation, and the gun returns to it over 0.3 s.
		HOTween.To(mWaterGun.transform,0.3f,"localRotation",Vector3.zero);
		mWaterGunEffect.Stop();
		Common.StopSoundEffect("P012:002");
		return false;
	}

	protected void OnFiremanAnimationCompleted(string name,Entity sender) {
		if(name == "Cheer02") {
			mFireman.PlayAnimation("Cheer01",WrapMode.Loop,0.1f,0.9f);
		}
	}
	
	protected override void OnNotifyTrainingSuccessfully() {
		base.OnNotifyTrainingSuccessfully();
		mControlDragobject.RemoveEventFocus();
		// The sender is not used by the handler, so null works here. Success and failure take the
		// same path: drop touch focus, stop the spray and sound, then slide the fireman out.
		OnTouchWaterGunControlEnd(null);
		MoveOutFireMan();
	}

	protected override void OnNotifyTrainingUnsuccessfully() {
		base.OnNotifyTrainingUnsuccessfully();
		mControlDragobject.RemoveEventFocus();
		OnTouchWaterGunControlEnd(null);
		MoveOutFireMan();
	}
	protected override void OnNotifyTrainingStart() {
		base.OnNotifyTrainingStart();
		MoveInFireMan();
		// The callback is assigned with "=" rather than "+=", so a repeated start replaces each
		// bucket's handler instead of adding a second one.
		for(int it = 0;it < mBuckets.Count;it++) {
			mBuckets[it].LetBucketMove();
			mBuckets[it].OnPourCompleted = (sender) => {
				// Every bucket that finishes pouring completes one target.
				CompleteGameTarget();
				mFireman.PlayAnimation("Cheer02",0.1f,0.9f);
				Common.PlaySoundEffect("P012:006");
				Common.PlaySoundEffect("P012:004");
			};
		}
	}

	protected override PageNumber GetPageNum() {
		return PageNumber.P012;
	}

	/// <summary>
	/// mFireman is set only in InitFireman, so this check and the one in OnNotifySnapshotClose
	/// cover notifications that arrive before it runs.
	/// </summary>
	protected override void OnNotifySnapshotBefore () {
		base.OnNotifySnapshotBefore ();
		if (mFireman != null) {
			mFireman.gameObject.SetActive(false);
		}
	}

	protected override void OnNotifySnapshotClose () {
		base.OnNotifySnapshotClose ();
		if (mFireman != null) {
			mFireman.gameObject.SetActive(true);
		}
	}

}
