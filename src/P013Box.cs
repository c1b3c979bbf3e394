/*
 * Makes a box pop open when it is touched and then fall shut again. A touch removes the DragObject
 * so the box cannot be touched during the animation. Open raises the box by OpenLocalOffset and
 * starts a looping bob, then schedules Close. Close stops the bob, lowers the box and adds a fresh
 * DragObject. A collision during the close starts the box opening again.
 */
using UnityEngine;
using Holoville.HOTween;

public class P013Box : MonoBehaviour {

	protected enum BoxState {
		Closed,
		Opened,
		/// <summary>
		/// The states run Closed, Openning, Opened, Closing and back to Closed. OnCollisionEnter
		/// reacts only in the Closing state.
		/// </summary>
		Openning,
		Closing
	};
	
	protected DragObject mDragObject = null;
	protected Sequence mShakeSeq = null;
	protected BoxState mState = BoxState.Closed;
	
	public Vector3 OpenLocalOffset = Vector3.up;
	protected Vector3 mStartPos = Vector3.zero;
	protected Vector3 mEndPos = Vector3.zero;
	
	void Start() {
		AddDragObject();
		mStartPos = gameObject.transform.localPosition;
		// Both ends of the travel are fixed from the box's placed position. With the default
		// offset, the open position is one unit above it.
		mEndPos = mStartPos + OpenLocalOffset;
	}

	protected void AddDragObject() {
		mDragObject = gameObject.GetComponent<DragObject>();
		if(mDragObject == null) {
			mDragObject = gameObject.AddComponent<DragObject>();
		}
		mDragObject.OnTouchBegin += this.OnTouchBegin;
		mDragObject.NoTouchEffect = true;
		mDragObject.CanDragMove = false;
	}

	protected bool OnTouchBegin(DragObject sender) {
		sender.RemoveEventFocus();
		// The component is destroyed rather than disabled, and AddDragObject adds a new one once
		// the box has closed. Because of this, handlers are never subscribed twice to the same
		// component.
		Object.Destroy(mDragObject);
		mDragObject = null;
		Open();
		return false;
	}

	protected void Open() {
		Common.PlaySoundEffect("P013:003");
		
		mState = BoxState.Openning;
		// Killing the transform tweens means that reopening during a close cuts that close short.
		// Its OnComplete never runs, so the DragObject is only added back by the next close that
		// completes.
		HOTween.Kill(gameObject.transform);
		
		TweenParms parms = new TweenParms();
		parms.Prop("localPosition",mEndPos);
		parms.Ease(EaseType.EaseOutBack);
		parms.OnComplete(()=>{
			mState = BoxState.Opened;
			Shake();
			// Invoke with a zero delay runs Close on a later frame rather than inside this tween
			// callback.
			Invoke("Close",0f);
		});
		HOTween.To(gameObject.transform,0.8f,parms);
	}

	protected void Close() {
		Common.PlaySoundEffect("P013:004",0.3f);
		if(this.mShakeSeq != null) {
			this.mShakeSeq.Kill();
		}
		mShakeSeq = null;
		mState = BoxState.Closing;
		HOTween.Kill(gameObject.transform);
		TweenParms parms = new TweenParms();
		parms.Prop("localPosition",mStartPos);
		parms.Ease(EaseType.EaseInBack);
		parms.OnComplete(()=>{
			mState = BoxState.Closed;
			AddDragObject();
		});
		HOTween.To(gameObject.transform,0.6f,parms);
	}

	protected void Shake() {
		if(mShakeSeq != null) {
			mShakeSeq.Kill();
		}
		mShakeSeq = new Sequence();
		// Each bob is two 0.5 s legs, 0.1 units above the open position and back down. loops = -1
		// repeats it until Close kills it.
		mShakeSeq.Append(HOTween.To(gameObject.transform,0.5f,new TweenParms().Prop("localPosition",mEndPos + 0.1f * Vector3.up)));
		mShakeSeq.Append(HOTween.To(gameObject.transform,0.5f,new TweenParms().Prop("localPosition",mEndPos)));
		mShakeSeq.loops = -1;
		mShakeSeq.PlayForward();
	}

	protected void OnCollisionEnter(Collision collision) {
		if(mState == BoxState.Closing) {
			Open();
		}
	}

}
