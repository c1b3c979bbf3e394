/*
 * Runs one slot of the medal wall: a placed medal lives as a child of the cell's Container, and
 * the cell's own DragObject handles touches on it. A touch on an occupied cell dims the medal and
 * schedules OnPopupMedal for 0.15 s later. If that fires, the medal is detached to UI Root and the
 * ongoing touch is handed to it so it can be dragged out. Moving or lifting the finger first
 * cancels the popup, which lets the touch scroll the wall instead. EnterHit/ExitHit show whether a
 * dragged medal could land here, and PutMedal places one.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;


public class MedalCell : DirtyObject
{
	public MedalWall Wall;
	
	protected UISprite mBackGround;
	protected GameObject mContainer;
	protected DragObject mDragObject;
	
	protected ABSTweenComponent mColorTween = null;
	
	protected int mCellIndex = -1;
	protected bool mIsFirstMove = true;
	
	public int CellIndex
	{
		get { return mCellIndex; }
		set { mCellIndex = value; }
	}
	
	/// <summary>
	/// Instantiates the prefab under parent with an identity local transform, so the cell starts at
	/// its parent's origin.
	/// </summary>
	public static MedalCell Generate(GameObject parent)
	{
		MedalCell cell = (Instantiate(Resources.Load("UI/MedalWall/Prefabs/MedalCell")) as GameObject).GetComponent<MedalCell>();
		cell.gameObject.layer = parent.layer;
		cell.gameObject.transform.parent = parent.transform;
		cell.gameObject.transform.localPosition = Vector3.zero;
		cell.gameObject.transform.localRotation = Quaternion.identity;
		cell.gameObject.transform.localScale = Vector3.one;
		return cell;
	}
	
	void Start()
	{
		Init();
	}
	/// <summary>
	/// Start runs this, so mBackGround and mContainer stay null until Start. Hit highlighting,
	/// GetMedal and IsExistMedal all rely on them. The DragObject is configured not to move, so
	/// touches only raise events.
	/// </summary>
	protected void Init()
	{
		mDragObject = gameObject.AddComponent<DragObject>();
		mDragObject.OnTouchBegin += OnTouchBegin;
		mDragObject.OnTouchEnd += OnTouchEnd;
		mDragObject.OnMoving += OnMoving;
		mDragObject.CanDragMove = false;
		mDragObject.NoTouchEffect = true;
		mDragObject.TouchIncreaseZorder = 0;
		
		gameObject.AddComponent<UIDragScrollView>();
		
		mBackGround = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "bg").GetComponent<UISprite>();
		mContainer = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "Container");
	}
	
	protected void StopTween()
	{
		if (mColorTween != null)
		{
			mColorTween.Kill();
			mColorTween = null;
		}
	}
	
	protected void MedalFadeTo(Color color)
	{
		UISprite medal = GetMedal();
		if (medal != null)
		{
			HOTween.Kill(medal);
			HOTween.To(medal, 0.15f, "color", color);
		}
	}
	
	/// <summary>
	/// Fades the background to 30% red (occupied) or green (empty) over 0.3 s. On completion it
	/// loops a pulse between full and 30% colour forever (loops = -1). The loop is stored in
	/// mColorTween so StopTween can kill it. Occupancy is checked again when the fade completes.
	/// </summary>
	public void EnterHit()
	{
		StopTween();
		HOTween.Kill(mBackGround);
		
		TweenParms parms = new TweenParms();
		parms.Prop("color", IsExistMedal() ? new Color(1, 0, 0, 0.3f) : new Color(0, 1, 0, 0.3f));
		parms.OnComplete(delegate()
			{
				Sequence seq = new Sequence();
				if (IsExistMedal())
				{
					seq.Append(HOTween.To(mBackGround, 0.3f, new TweenParms().Prop("color", Color.red)));
					seq.Append(HOTween.To(mBackGround, 0.3f, new TweenParms().Prop("color", new Color(1, 0, 0, 0.3f))));
				}
				else
				{
					seq.Append(HOTween.To(mBackGround, 0.3f, new TweenParms().Prop("color", Color.green)));
					seq.Append(HOTween.To(mBackGround, 0.3f, new TweenParms().Prop("color", new Color(0, 1, 0, 0.3f))));
				}
				seq.loops = -1;
				mColorTween = seq;
				mColorTween.PlayForward();
			});
		
		HOTween.To(mBackGround, 0.3f, parms);
	}
	
	/// <summary>
	/// Kills both the pulse and any fade still running, then fades the background out.
	/// </summary>
	public void ExitHit()
	{
		StopTween();
		HOTween.Kill(mBackGround);
		
		TweenParms parms = new TweenParms();
		parms.Prop("alpha", 0);
		HOTween.To(mBackGround, 0.3f, parms);
	}
	
	public bool IsExistMedal()
	{
		return mContainer.transform.childCount > 0;
	}
	/// <summary>
	/// Looks for a child of Container named "Sprite". IsExistMedal only counts Container's
	/// children, so the two can disagree.
	/// </summary>
	public UISprite GetMedal()
	{
		UISprite sprite = null;
		GameObject obj = WJUtils.FindGameObjectByName(mContainer, "Sprite");
		if (obj != null)
		{
			sprite = obj.GetComponent<UISprite>();
		}
		return sprite;
	}
	/// <summary>
	/// needmove is true when a dragged medal is dropped here. The start pose is set to the cell
	/// centre so GoBack(true) animates the medal into place. The CellIndex tag records which slot
	/// holds it, and the first child, such as the drag particle, is destroyed.
	/// </summary>
	public void PutMedal(DragObject medal, bool needmove=true)
	{
		Common.PlaySoundEffect("Medal:004");
		if (needmove)
		{
			ParticleControl.Generate(gameObject, Vector3.zero, "MedalStar").gameObject.AddComponent<RenderQueueAdjust>().RenderQueue = 4000;
			medal.collider.enabled = false;
			medal.transform.parent = mContainer.transform;
			medal.StartPos = Vector3.zero;
			medal.StartRotation = Quaternion.identity;
			medal.StartScale = Vector3.one;
			medal.OnGoBack += OnGoBack;
			medal.GoBack(true);
			medal.gameObject.GetComponent<MonoTag>().Tags["CellIndex"] = CellIndex;
			if (medal.transform.childCount > 0)
			{
				Destroy(medal.transform.GetChild(0).gameObject);
			}
		}
		else //just replace the medal, there is no dragging
		{
			// Replace path: the medal fades out where it is. It is then reparented, snapped to the
			// centre and made opaque again when the fade completes.
			medal.RemoveEventFocus();
			
			UISprite sprite = medal.gameObject.GetComponent<UISprite>();
			TweenParms parms = new TweenParms();
			parms.Prop("alpha", 0);
			parms.OnComplete(delegate() {
				medal.transform.parent = mContainer.transform;
				medal.StartPos = Vector3.zero;
				medal.StartRotation = Quaternion.identity;
				medal.StartScale = Vector3.one;
				medal.transform.localPosition = Vector3.zero;
				medal.GoBack(0, 0, false);
				
				/* Odd Reset */
				medal.gameObject.SetActive(false);
				medal.gameObject.SetActive(true);
				
				sprite.alpha = 1;
			});
			HOTween.To(sprite, 0.3f, parms);
			
			medal.collider.enabled = false;
			medal.gameObject.GetComponent<MonoTag>().Tags["CellIndex"] = CellIndex;
			if (medal.transform.childCount > 0)
			{
				Destroy(medal.transform.GetChild(0).gameObject);
			}
		}
	}
	/// <summary>
	/// One-shot handler that unsubscribes itself, so later GoBack calls on the same medal do not
	/// reset it again.
	/// </summary>
	protected bool OnGoBack(DragObject sender)
	{
		sender.OnGoBack -= OnGoBack;
		/* Odd Reset */
		sender.gameObject.SetActive(false);
		sender.gameObject.SetActive(true);
		return false;
	}
	
	protected void OnPopupMedal()
	{
		// Takes the touch focus from the cell and passes it to the medal, so the same finger now
		// drags the medal. The collider is re-enabled because PutMedal disabled it.
		int evfocus = mDragObject.RemoveEventFocus();
		MedalFadeTo(Color.white);
		DragObject medal = GetMedal().gameObject.GetComponent<DragObject>();
		medal.collider.enabled = true;
		medal.transform.parent = GameObject.Find("UI Root").transform;
		/* Odd Reset */
		medal.gameObject.SetActive(false);
		medal.gameObject.SetActive(true);
		medal.OccupyEventFocus(evfocus);
		// Removing before adding keeps a single subscription when the same medal pops out more
		// than once.
		medal.OnMoveBegin -= OnMedalDragBegin;
		medal.OnMoveBegin += OnMedalDragBegin;
		
		HOTween.To(medal.gameObject.transform, 0.15f, "position", UICamera.mainCamera.ScreenToWorldPoint(UICamera.lastTouchPosition));
		
		AutoDestructParticleSystem.Generate(medal.gameObject, "Particles/DragMedal/DragMedal", true);
		Common.PlaySoundEffect("Medal:003");
	}
	/// <summary>
	/// Snaps the medal under the finger and zeroes the touch deltas. This way the drag starts from
	/// the current position instead of adding movement that built up during the popup tween.
	/// </summary>
	protected bool OnMedalDragBegin(DragObject sender)
	{
		sender.gameObject.transform.position = UICamera.mainCamera.ScreenToWorldPoint(UICamera.currentTouch.pos);
		UICamera.currentTouch.lastPos = UICamera.currentTouch.pos;
		UICamera.currentTouch.delta = Vector2.zero;
		UICamera.currentTouch.totalDelta = Vector2.zero;
		return false;
	}
	/// <summary>
	/// Long-press: after a 0.15 s hold with no movement the medal pops out.
	/// </summary>
	protected bool OnTouchBegin(DragObject sender)
	{
		mIsFirstMove = true;
		if (GetMedal() != null) {
			Common.PlaySoundEffect("Medal:002");
			MedalFadeTo(new Color(0.6f, 0.6f, 0.6f, 0.5f));
			Invoke("OnPopupMedal", 0.15f);
		}
		return false;
	}
	
	protected bool OnTouchEnd(DragObject sender)
	{
		UIPanel panel = Wall.ScrollView.panel;
		
		float x = Wall.ScrollView.transform.localPosition.x;
		if (x < 0)
		{
			if (x > -(Wall.ScrollView.bounds.size.x - panel.width))
			{
				// Snaps the wall to a page unless it is scrolled past its first or last page.
				// Example with panel width 800 and x = -1000: offset = 200. A swipe left (delta.x
				// < -6) gives -600 and a target of -1600, the next page. A swipe right (delta.x >
				// 6) keeps 200 and gives -800. A slow release also gives -800, because 200 ≤ 400.
				int offset = (-(int)x) % (int)panel.width;
				if (UICamera.currentTouch.delta.x < -6)
				{
					offset -= (int)panel.width;
				}
				else if (!(UICamera.currentTouch.delta.x > 6))
				{
					if (offset > panel.width / 2)
					{
						offset -= (int)panel.width;
					}
				}
				SpringPanel.Begin(Wall.ScrollView.gameObject, Wall.ScrollView.transform.localPosition + new Vector3(offset, 0, 0), 13f);
			}
		}
		
		MedalFadeTo(Color.white);
		CancelInvoke("OnPopupMedal");
		return false;
	}
	/// <summary>
	/// Any movement cancels a pending popup. Only the first move restores the medal's colour.
	/// </summary>
	protected bool OnMoving(DragObject sender, Vector2 delta)
	{
		if (mIsFirstMove)
		{
			MedalFadeTo(Color.white);
		}
		mIsFirstMove = false;
		CancelInvoke("OnPopupMedal");
		return false;
	}
}
