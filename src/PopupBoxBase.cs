/*
 * Base class for animated popups whose children include "content" and "mask". SuperAwake finds
 * both, deactivates the object, and adds a screen-wide collider widget at depth 999 that blocks
 * input while an animation runs. Show activates the object, and DoShow, after an optional delay,
 * fades the mask in and plays the show animation. Hide fades the mask out, plays the hide
 * animation, then deactivates or destroys the object. Subclasses extend these steps through the
 * virtual hooks.
 */
using UnityEngine;
using Holoville.HOTween;

public class PopupBoxBase : MonoBehaviour {
	protected GameObject mContent;
	protected UISprite mMask;
	protected float mMaskAlpha = 0.4f;
	public delegate void EventPopupBoxBase();
	
	protected EventPopupBoxBase mOnShowed;
	protected EventPopupBoxBase mOnHide;

	protected UIWidget mEventMask;
	
	void Awake () {
		SuperAwake();
	}
	
	void Start () {
		SuperStart();
	}
		
	/// <summary>
	/// Awake and Start are private and call these virtuals, so subclasses override SuperAwake and
	/// SuperStart instead.
	/// </summary>
	protected virtual void SuperAwake () {
		mContent = WJUtils.FindGameObjectByName(gameObject,"content");
		if(mContent == null){
			Debug.LogError("Need a content in the gameobject!");
		}
		
		var mask = WJUtils.FindGameObjectByName(gameObject,"mask");
		mMask = mask.GetComponent<UISprite>();
		if(mMask == null){
			Debug.LogError("Need a mask in the gameobject!");
		}
		
		gameObject.SetActive(false);
		
		mEventMask = NGUITools.AddChild<UIWidget>(gameObject);
		// The 9999-unit box covers the screen, so touches cannot reach controls behind the popup
		// during a transition.
		mEventMask.gameObject.AddComponent<BoxCollider>().size = new Vector3(9999,9999);
		mEventMask.depth = 999;
		mEventMask.name = "PopupMenu Event Mask";
		mEventMask.gameObject.SetActive(true);
	}
	
	protected virtual void SuperStart () {
	}
	
	protected virtual void OnShowedOver(){
		mEventMask.gameObject.SetActive(false);
	}
	
	protected virtual void OnHidedOver(){
		mEventMask.gameObject.SetActive(false);
	}

	protected virtual void OnBeginShow(){
		Common.PlaySoundEffect("Common:popup");
	}

	protected virtual void OnBeginHide(){
		Common.PlaySoundEffect("Common:close");
	}
	
	public void Show(float delay,EventPopupBoxBase onshowed = null){
		OnBeginShow();
		gameObject.SetActive(true);
		mContent.SetActive(false);
		mEventMask.gameObject.SetActive(true);
		
		mOnShowed = onshowed;
		mMask.alpha = 0;
		// Killing running tweens and any pending DoShow lets Show interrupt an earlier Show or
		// Hide without the old animations overwriting the new one.
		HOTween.Kill(mMask);
		HOTween.Kill(mContent);
		CancelInvoke("DoShow");
		if(delay > 0){
			Invoke("DoShow",delay);
		}else{
			DoShow();
		}
	}
	public virtual void Hide(EventPopupBoxBase onhide,bool autoDestroy = false){
		OnBeginHide();
		mOnHide = onhide;
		HOTween.Kill(mMask);
		HOTween.Kill(mContent);
		HOTween.To(mMask,0.3f,new TweenParms().Prop("alpha",0f));

		mEventMask.gameObject.SetActive(true);
		WJAction.ActionHideDialog(mContent,WJAction.DialogAnimationType.ScaleEaseBack,(go)=>{
			if(mOnHide != null){
				mOnHide();
			}
			// Restores content to unit scale so the next show starts from it.
			mContent.transform.localScale = Vector3.one;
			gameObject.SetActive(false);
			OnHidedOver();
			
			if(autoDestroy == true){
				Destroy(gameObject);
			}
		});
	}
	
	protected virtual void DoShow(){
		HOTween.To(mMask,0.3f,new TweenParms().Prop("alpha",mMaskAlpha));
		mContent.SetActive(true);
		mEventMask.gameObject.SetActive(true);
		WJAction.ActionShowDialog(mContent,WJAction.DialogAnimationType.Scale,(go)=>{
			if(mOnShowed != null){
				mOnShowed();
			}
			OnShowedOver();
		});
	}
}
