using UnityEngine;

[ExecuteInEditMode]
public class LBScrollview : MonoBehaviour {
	public delegate void EventScrolling(LBScrollview sender, Vector2 delta);
	public event EventScrolling OnScrolling;
	
	public Vector2 ContainerSize	= Vector2.one;
	public Vector2 DragScale 		= Vector2.one;
	public float Spring 			= 10.0f;
	public float AutoSpring 		= 3.0f;
	public float Inertia 			= 1.0f;
	
	protected GameObject mSubGrid;
	
	protected Vector2 mSubGridSize 	= Vector2.zero;
	protected Vector2 mSubGridOffset= Vector2.zero;
	protected Vector2 mPullPoint 	= Vector2.zero;
	
	protected int mTouchId 			= int.MinValue;
	protected Vector2 mLastPos 		= Vector2.zero;
	protected Vector2 mLastMoveDir 	= Vector2.zero;
	
	protected bool mIsAutoScroll    = true;
	
	void Awake() {
		Refresh();
	}
	
	void Update() {
#if UNITY_EDITOR
		if(!Application.isPlaying){
			Refresh();
		}
#endif
		
		if(mSubGrid){
			Vector2 pos = mSubGrid.transform.localPosition;
			pos += mSubGridOffset;
			Vector3 delta = (mPullPoint- pos) * Mathf.Clamp(Time.deltaTime * (mIsAutoScroll?AutoSpring:Spring), 0.0f, 1.0f);
			mSubGrid.transform.localPosition += delta;
			
			if(OnScrolling!=null) OnScrolling(this, (Vector2)delta);
		}
	}
	
	protected void ResetSubGridSize(){
		var items = mSubGrid.GetComponentsInChildren<LBScrollviewDragItem>();
		var max = Vector2.one * float.MinValue;
		var min = Vector2.one * float.MaxValue;
		
		foreach(LBScrollviewDragItem i in items){
			Vector2 p = i.transform.localPosition;
			min = Vector2.Min(min, p);
			max = Vector2.Max(max, p);
		}
		if(items.Length == 0) min = max = Vector2.zero;
		
		mSubGridOffset = (min + max)/ 2;
		mSubGridSize = max - min;
		mPullPoint = mSubGridOffset;
	}
	
	protected void FixedGrid(){
		mSubGrid = WJUtils.FindGameObjectByName(gameObject, 
			"lsv__Grid");
		if(mSubGrid ==null){
			mSubGrid = new GameObject("lsv__Grid");
			WJUtils.AddChild(gameObject, mSubGrid, true);
			mSubGrid.transform.localPosition = Vector3.zero;
			mSubGrid.transform.localRotation = Quaternion.identity;
			mSubGrid.transform.localScale = Vector3.one;
		}
	}
	
	protected void RestrictPullPointInContainerRect(){
		
		//Calc x
		float left  = mPullPoint.x - mSubGridSize.x/2;
		float right = mPullPoint.x + mSubGridSize.x/2;
		float left2 = -ContainerSize.x/2;
		float right2 = ContainerSize.x/2;
		
		if(mPullPoint.x < 0.0f){
			if(left<left2 && right < right2){
				float d = Mathf.Min(left2-left, right2-right);
				mPullPoint.x += d;
			}
		}else{
			if(left>left2 && right > right2){
				float d = Mathf.Min(left-left2, right-right2);
				mPullPoint.x -= d;
			}
		}
		
		//Calc y
		float top = mPullPoint.y + mSubGridSize.y/2;
		float bottom = mPullPoint.y - mSubGridSize.y/2;
		float top2 = ContainerSize.y/2;
		float bottom2 =-ContainerSize.y/2;
		
		if(mPullPoint.y < 0.0f){
			if(top<top2 && bottom < bottom2){
				float d = Mathf.Min(top2-top, bottom2-bottom);
				mPullPoint.y += d;
			}
		}else{
			if(top>top2 && bottom > bottom2){
				float d = Mathf.Min(top-top2, bottom-bottom2);
				mPullPoint.y -= d;
			}
		}		
	}
	
	protected Vector3 L2W(Vector3 p){
		var lw = gameObject.transform.localToWorldMatrix;
		return lw.MultiplyPoint(p);
	}
	
	protected Vector2 CalcHitLocalPosition(Vector2 screenPos){
		Plane plane = new Plane(gameObject.transform.forward, gameObject.transform.position);
		Vector3 pos = (Vector3)screenPos;
		pos.z = Camera.main.nearClipPlane;
		var ray = Camera.main.ScreenPointToRay(pos);
		
		float hit;
		plane.Raycast(ray, out hit);
		return (Vector2)transform.worldToLocalMatrix.MultiplyPoint(ray.GetPoint(hit));
	}

	public void Refresh() {
		FixedGrid();
		ResetSubGridSize();
	}
	
	public void Press(bool pressed) {
		if (pressed) {
			if (mTouchId == int.MinValue) {
				mTouchId = UICamera.currentTouchID;
				mLastPos = CalcHitLocalPosition(UICamera.currentTouch.pos);
				mPullPoint = mSubGrid.transform.localPosition;
				mPullPoint += mSubGridOffset;
				mIsAutoScroll = false;
				mLastMoveDir = Vector2.zero;
			}
		}else if(mTouchId == UICamera.currentTouchID){
			
			mPullPoint += mLastMoveDir * Inertia;
			
			RestrictPullPointInContainerRect();
			
			//if nothing opration, adjust the pos
			mIsAutoScroll = true;
			mTouchId = int.MinValue;
		}
	}
	
	public void Drag(){
		if(mTouchId == UICamera.currentTouchID){
			
			Vector2 curPos = CalcHitLocalPosition(UICamera.currentTouch.pos);
			mLastMoveDir = curPos - mLastPos;
			mLastMoveDir.x *= DragScale.x;
			mLastMoveDir.y *= DragScale.y;
			mPullPoint += mLastMoveDir;
			
			mLastPos = curPos;
		}
	}
	
	public void RemoveEventFocus(){
		
		// it's important to notice that if you do not set those state,
		// the UICamera will remain original state to send up event and 
		// down event. In normal case, Ok, but when you drag some objects
		// , the UICamera and UIButton will remain the way to let its children 
		// send up event and down event.
		UICamera.MouseOrTouch touch = UICamera.currentTouch;
		if(touch==null && mTouchId!=int.MinValue){
			touch = UICamera.GetTouch(mTouchId);
		}
		
		if(touch!=null){
			touch.dragStarted = false;
    		touch.pressed = null;
	        touch.dragged = null;
			touch.current = null;
		}
		
		mTouchId = int.MinValue;
		RestrictPullPointInContainerRect();
	}
	
	public void MoveToTop(){
		var x = -ContainerSize.x/2;
		x += mSubGridSize.x/2;
		mPullPoint.x = x;
	}
	
	public void MoveToBottom(){
		var x = ContainerSize.x/2;
		x -= mSubGridSize.x/2;
		mPullPoint.x = x;
	}
}
