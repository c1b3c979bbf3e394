/*
 * Runs one entry in the scrolling medal palette. Refresh shows the icon, price and lock state of
 * MedalID. Affordable, unlocked items let an upward drag spawn a separate draggable medal sprite
 * under UI Root. The spawned sprite forwards its touch-end and moving events to OnMedalTouchEnd
 * and OnMedalMoving for listeners. A tap with no movement on a locked item opens the store.
 */
using UnityEngine;
using Holoville.HOTween;


public class MedalItem : DirtyObject
{
	protected DragObject mDragObject;
	protected UISprite mIcon;
	protected UISprite mLock;
	protected UILabel mPrice;
	protected UIWidget mContent;
	
	protected bool mIsMoved;
	
	protected bool mCanBuy;
	protected bool mIsLocked;
	protected string mMedalID = string.Empty;
	protected Vector2 mTouchPos = Vector2.zero;
	
	public event DragObject.EventTouchEnd OnMedalTouchEnd;
	public event DragObject.EventMoving OnMedalMoving;
	public string MedalID
	{
		get { return mMedalID; }
		set
		{
			mMedalID = value;
			// Dirty is called so that the Refresh override can update the display for the new ID.
			Dirty();
		}
	}
	
	/// <summary>
	/// Same setup as the cell factory: parented, layered, at local origin, unit scale.
	/// </summary>
	public static MedalItem Generate(GameObject parent)
	{
		MedalItem item = (Instantiate(Resources.Load("UI/MedalWall/Prefabs/MedalItem")) as GameObject).GetComponent<MedalItem>();
		item.gameObject.layer = parent.layer;
		item.gameObject.transform.parent = parent.transform;
		item.gameObject.transform.localPosition = Vector3.zero;
		item.gameObject.transform.localRotation = Quaternion.identity;
		item.gameObject.transform.localScale = Vector3.one;
		return item;
	}
	
	void Start()
	{
		mDragObject = gameObject.AddComponent<DragObject>();
		mDragObject.OnTouchBegin += OnTouchBegin;
		mDragObject.OnTouchEnd += OnTouchEnd;
		mDragObject.OnMoving += OnMoving;
		mDragObject.OnClick += OnClickMe;
		mDragObject.CanDragMove = false;
		mDragObject.TouchEffectPositionBy = Vector3.zero;
		mDragObject.TouchEffectRotationBy = Vector3.zero;
		mDragObject.TouchEffectScaleBy = Vector3.one * 0.1f;
		mDragObject.EffectDuration = 0.15f;
		
		gameObject.AddComponent<UIDragScrollView>();
		
		BindElement();
	}
	protected void BindElement()
	{
		mIcon = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "icon").GetComponent<UISprite>();
		mLock = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "lock").GetComponent<UISprite>();
		mPrice = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "price").GetComponent<UILabel>();
		mContent = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "content").GetComponent<UIWidget>();
	}
	
	/// <summary>
	/// An empty MedalID leaves the prefab visuals untouched. mCanBuy and mIsLocked are cached here,
	/// and OnMoving reads those cached values. Content is dimmed to 0.6 alpha when the price
	/// exceeds the current heart count.
	/// </summary>
	protected override void Refresh()
	{
		if (MedalID != string.Empty)
		{
			MedalTemplate tem = MedalTemplate.Tem(MedalID);
			mCanBuy = CanBuy();
			mIsLocked = tem.IsLocked && !Common.IsInAppPurchased();
			
			mIcon.spriteName = tem.Icon;
			mPrice.text = tem.Price.ToString();
			mContent.alpha = mCanBuy ? 1 : 0.6f;
			mLock.gameObject.SetActive(mIsLocked);
		}
	}
	
	protected bool CanBuy()
	{
		return MedalTemplate.Tem(MedalID).Price <= HeartPanel.GetHeartCount();
	}
	
	protected bool OnTouchBegin(DragObject sender)
	{
		Common.PlaySoundEffect("Medal:002");
		// Touch start position is kept so OnMoving can measure the drag from it.
		mTouchPos = UICamera.currentTouch.pos;
		mIsMoved = false;
		return false;
	}
	protected bool OnMoving(DragObject sender, Vector2 delta)
	{
		mIsMoved = true;
		if (mCanBuy && !mIsLocked)
		{
			// Spawns only after the finger has travelled more than 60 NGUI units upward from the
			// touch start. A sideways drag therefore keeps scrolling the palette.
			if (WJUtils.Pixel2Ngui((UICamera.currentTouch.pos - mTouchPos).y) > 60f)
			{
				sender.GoBack(true);
				
				UISprite sprite = NGUITools.AddSprite(GameObject.Find("UI Root"), mIcon.atlas, mIcon.spriteName);
				sprite.MakePixelPerfect();
				sprite.alpha = 0;
				sprite.transform.position = UICamera.mainCamera.ScreenToWorldPoint(UICamera.currentTouch.pos);
				sprite.depth = 15;
				HOTween.To(sprite, 0.3f, "alpha", 1f);
				MonoTag tag = sprite.gameObject.AddComponent<MonoTag>();
				tag.Tags["MedalID"] = MedalID;
				// A CellIndex of -1 marks a medal that came from the palette rather than from a
				// wall cell.
				tag.Tags["CellIndex"] = -1;
				DragObject drag = sprite.gameObject.AddComponent<DragObject>();
				drag.TouchEffectPositionBy = Vector3.zero;
				drag.TouchEffectRotationBy = new Vector3(0, 0, 5);
				drag.TouchEffectScaleBy = Vector3.one * 0.1f;
				drag.OnTouchEnd += OnMedalTouchEnd;
				drag.OnMoving += OnMedalMoving;
				// The new sprite takes the touch focus so the current finger drags it.
				drag.OccupyEventFocus();
				drag.TouchIncreaseZorder = 0;
				
				AutoDestructParticleSystem.Generate(sprite.gameObject, "Particles/DragMedal/DragMedal", true);
				Common.PlaySoundEffect("Medal:003");
				
				// Releases the press on the palette's scroll view so it stops scrolling while the
				// medal is dragged.
				gameObject.transform.parent.gameObject.GetComponent<UIScrollView>().Press(false);
			}
		}
		return false;
	}
	protected bool OnTouchEnd(DragObject sender)
	{
		return false;
	}
	/// <summary>
	/// mIsMoved keeps a drag from also counting as a tap.
	/// </summary>
	protected bool OnClickMe(DragObject sender)
	{
		if (!mIsMoved)
		{
			if (mIsLocked)
				Store.ShowDialog();
		}
		return false;
	}
}
