/*
 * Base for draggable hoses. A touch starts the particle spray and water sound, a drag moves the
 * pipe inside an offset box around its rest position, and release stops the spray and eases the
 * pipe back. Start attaches a DragObject with its own drag movement off and wires the three touch
 * events. It also spawns the subclass's particle at the outlet, then calls SuperStart so
 * subclasses can set the offsets. Update forwards to OnUpdate. Show must finish before dragging,
 * since its completion records mStartPos, the centre of the clamp box.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public abstract class P010PipeLine : MonoBehaviour
{
	public float LeftOffset = 2;
	public float RightOffset = 2;
	public float TopOffset = 0.3f;
	public float BottomOffset = 0.3f;
	
	public GameObject Target
	{
		get;
		set;
	}
	
	protected GameObject mNozzle;
	protected GameObject mOutlet;
	
	protected DragObject mDragObject;
	
	protected ParticleSystem mParticle;
	
	protected bool mIsSpraying;
	
	protected Vector3 mTouchOffset = Vector3.zero;
	protected Vector3 mTouchPos = Vector3.zero;
	protected Vector3 mStartPos = Vector3.zero;
	
	protected abstract string GetParticlePath();
	protected abstract string GetWaterSoundID();
	
	void Awake()
	{
		Target = null;
	}
	
	void Start()
	{
		mDragObject = gameObject.AddComponent<DragObject>();
		mDragObject.NoTouchEffect = true;
		mDragObject.CanDragMove = false;
		mDragObject.OnMoving += OnMoving;
		mDragObject.OnTouchBegin += OnTouchBegin;
		mDragObject.OnTouchEnd += OnTouchEnd;
		
		mNozzle = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "nozzle");
		mOutlet = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "outlet");
		// The particle is spawned under the outlet and stopped; only OnTouchBegin plays it.
		mParticle = WJUtils.InstantiatePrefab(GetParticlePath(), mOutlet, true).GetComponent<ParticleSystem>();
		mParticle.Stop();
		
		// SuperStart runs last, so subclasses can override the default offsets and find the drag
		// object and nozzle already set.
		SuperStart();
	}
	
	void Update()
	{
		OnUpdate();
	}
	
	public void Show(Vector3 position)
	{
		TweenParms tp = new TweenParms();
		tp.Prop("localPosition", position);
		tp.Ease(EaseType.EaseInOutBack);
		tp.OnComplete(()=>{
			// mStartPos is only set when this tween completes; until then it is Vector3.zero.
			mDragObject.SaveCurrentTransform();
			mStartPos = gameObject.transform.position;
		});
		HOTween.To(mDragObject.transform, 1, tp);
	}
	
	public void Hide(TweenDelegate.TweenCallback callback)
	{
		Common.PlaySoundEffect ("P010:007");
		
		Goback(()=>{
			TweenParms tp = new TweenParms();
			// Goback re-enables the drag collider when it arrives, so the BoxCollider is switched
			// off again as the pipe lifts 3 units.
			tp.Prop("localPosition", gameObject.transform.localPosition + new Vector3(0, 3, 0));
			tp.Ease(EaseType.EaseInOutBack);
			tp.OnComplete(callback);
			HOTween.To(gameObject.transform, 1.2f, tp);
			
			gameObject.GetComponent<BoxCollider>().enabled = false;
		});
		
		mDragObject.RemoveEventFocus();
		Common.StopSoundEffect (GetWaterSoundID());
		mParticle.Stop();
		mIsSpraying = false;
		
		gameObject.GetComponent<BoxCollider>().enabled = false;
	}
	
	protected void Goback(TweenDelegate.TweenCallback callback)
	{
		// The collider is off for the 0.2 s return so the pipe can't be grabbed mid-tween.
		// HOTween.Kill first stops any drag tween still moving it.
		mDragObject.collider.enabled = false;
		HOTween.Kill(mDragObject.transform);
		TweenParms tp = new TweenParms();
		tp.Prop("localPosition", mDragObject.StartPos);
		tp.Ease(EaseType.Linear);
		tp.OnComplete(()=>{
			mDragObject.collider.enabled = true;
			if (callback != null)
			{
				callback();
			}
		});
		HOTween.To(mDragObject.transform, 0.2f, tp);
	}
	
	protected bool OnTouchBegin(DragObject sender)
	{
		Ray ray = Camera.main.ScreenPointToRay(UICamera.currentTouch.pos);
		RaycastHit[] hits = Physics.RaycastAll(ray);
		if (hits.Length > 0)
		{
			for (int i = 0; i < hits.Length; ++i)
			{
				if (hits[i].collider.gameObject.name == "DragObjectCollider")
				{
					GameObject target = hits[i].collider.gameObject;
					
					// Records where on the pipe the finger grabbed it, in the hit
					// DragObjectCollider's local space. The pipe origin and the hit point are both
					// mapped, the hit takes the pipe's depth, and the difference is kept. If
					// nothing of that name is hit, the previous offset stays.
					mTouchPos = target.transform.worldToLocalMatrix.MultiplyPoint(sender.transform.position);
					mTouchOffset = target.transform.worldToLocalMatrix.MultiplyPoint(hits[i].point);
					mTouchOffset.z = mTouchPos.z;
					mTouchOffset -= mTouchPos;
					
					break;
				}
			}
		}
		
		mParticle.Play();
		mIsSpraying = true;
		
		Common.PlaySoundEffect (GetWaterSoundID());
		
		return true;
	}
	
	protected bool OnTouchEnd(DragObject sender)
	{
		Goback(null);
		
		sender.RemoveEventFocus();
		mParticle.Stop();
		mIsSpraying = false;
		
		Common.StopSoundEffect (GetWaterSoundID());
		
		return true;
	}
	
	protected bool OnMoving(DragObject sender, Vector2 delta)
	{
		Ray ray = Camera.main.ScreenPointToRay(UICamera.currentTouch.pos);
		RaycastHit[] hits = Physics.RaycastAll(ray);
		if (hits.Length > 0)
		{
			for (int i = 0; i < hits.Length; ++i)
			{
				if (hits[i].collider.gameObject.name == "DragObjectCollider")
				{
					Vector3 pos;
					
					GameObject target = hits[i].collider.gameObject;
					
					// The clamp box is built around the rest position in the collider's local
					// space. For example, rest x 1 with offsets 2 and 2 allows x from -1 to 3, so
					// a touch at x 5 puts the pipe at 3.
					pos = target.transform.worldToLocalMatrix.MultiplyPoint(mStartPos);
					float initX = pos.x;
					float initY = pos.y;
					
					float minX = initX - LeftOffset;
					float maxX = initX + RightOffset;
					float minY = initY - BottomOffset;
					float maxY = initY + TopOffset;
					
					pos = target.transform.worldToLocalMatrix.MultiplyPoint(hits[i].point);
					pos.z = mTouchPos.z;
					// Subtracting the grab offset keeps the same point of the pipe under the
					// finger.
					pos -= mTouchOffset;
					
					pos.x = Mathf.Clamp(pos.x, minX, maxX);
					pos.y = Mathf.Clamp(pos.y, minY, maxY);
					
					// Each move kills the previous 0.1 s tween, so only the latest target is
					// followed.
					HOTween.Kill(sender.transform);
					HOTween.To(sender.transform, 0.1f, "position", target.transform.localToWorldMatrix.MultiplyPoint(pos));
					
					break;
				}
			}
		}
		
		return true;
	}
	
	protected virtual void SuperStart()
	{
	}
	
	protected virtual void OnUpdate()
	{
	}
}
