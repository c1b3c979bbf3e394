/*
 * Links the scene to the LBPopupMenu singleton. It listens for menu open and close, store
 * purchases and button clicks, and raises each as its own event. A transparent sprite with a
 * DragObject acts as a backdrop: it is enabled and faded to 30% black while the menu is open, and
 * touching it closes the menu. The store and more-games buttons are removed when a purchase exists
 * or more-games is disabled.
 */
using UnityEngine;
using Holoville.HOTween;

public class PopupMenu : MonoBehaviour {
	public delegate void EventParamNull();
	public event EventParamNull OnClickGoHome;
	public event EventParamNull OnClickTakePhoto;
	public event EventParamNull OnPurchased;
	public event EventParamNull OnMenuOpen;
	public event EventParamNull OnMenuClose;
	public event EventParamNull OnViewChange;
	protected DragObject mMask;
	
	void Start(){
		Store.OnStorePurchasedCallback += OnStoreCallback;
		LBPopupMenu.Current.OnCloseMenu += OnClosePopupMenu;
		LBPopupMenu.Current.OnOpenMenu += OnOpenPopupMenu;
		
		CreateMaskSprite();
		if(Common.IsInAppPurchased() == true){
			LBPopupMenu.Current.RemoveButton("but_store");
		}
		if(WJUtils.IsMoreGameEnabled() == false){
			LBPopupMenu.Current.RemoveButton("but_mgame");
		}
	}
	
	void OnDestroy(){
		Store.OnStorePurchasedCallback -= OnStoreCallback;
	}
	
	void CreateMaskSprite(){
		UISprite sp = NGUITools.AddSprite(gameObject,LBPopupMenu.Current.ButtonAtlas,"none");
		// Sits 50 below the menu buttons' depth so it stays under them, and its 2999 scale covers
		// the screen.
		sp.depth = LBPopupMenu.Current.ButtonDepth-50;
		sp.color = new Color(0,0,0,0);
		mMask = sp.gameObject.AddComponent<DragObject>();
		mMask.NoTouchEffect = true;
		mMask.CanDragMove = false;
		mMask.TouchIncreaseZorder = 0;
		mMask.transform.localScale = new Vector3(2999,2999,1);
		// Stays inactive and disabled until the menu opens, so it gets no touches while the menu
		// is closed.
		mMask.gameObject.SetActive(false);
		mMask.enabled = false;
		mMask.OnTouchBegin += OnTouchMaskSprite;
		mMask.name = "Mask";
	}
	
	bool OnTouchMaskSprite(DragObject sender){
		// Closing the menu raises LBPopupMenu's close event, which reaches OnClosePopupMenu and
		// fades the mask out.
		LBPopupMenu.Current.CloseMenu(true);
		mMask.RemoveEventFocus();
		return true;
	}
	
	void OnOpenPopupMenu(){
		mMask.enabled = true;
		mMask.gameObject.SetActive(true);
		
		UISprite mask_sp = mMask.GetComponent<UISprite>();
		HOTween.Kill(mask_sp);
		HOTween.To(mask_sp,0.3f,new TweenParms().Prop("color",new Color(0,0,0,0.3f)));
		
		if(OnMenuOpen != null){
			OnMenuOpen();
		}
	}
	
	void OnClosePopupMenu(){
		UISprite mask_sp = mMask.GetComponent<UISprite>();
		HOTween.Kill(mask_sp);
		// The mask is disabled only after the fade ends. Killing its tween first stops an opening
		// fade from fighting this one.
		HOTween.To(mask_sp,0.3f,new TweenParms().Prop("color",new Color(0,0,0,0)).OnComplete(()=>{
			mMask.enabled = false;
			mMask.gameObject.SetActive(false);
		}));
		
		if(OnMenuClose != null){
			OnMenuClose();
		}
	}
	
	void OnStoreCallback(){
		if(OnPurchased != null){
			OnPurchased();
		}
		// A purchase removes the store button, as Start does when a purchase already exists.
		LBPopupMenu.Current.RemoveButton("but_store");
	}
	
	public void OnPopupMenuClick(LBPopupMenu popupMenu){
		// Dispatches on the clicked button's GameObject name. Unknown names only play the click
		// sound.
		string name = UIButton.current.name;
		if(name == "but_pic"){
			LBPopupMenu.Current.CloseMenu(true);
			if(OnClickTakePhoto != null){
				OnClickTakePhoto();
			}
		}else if(name == "but_home"){
			Common.PlaySoundEffect("Common:button");
			if(OnClickGoHome != null){
				OnClickGoHome();
			}
		}else if(name == "but_store"){
			Store.ShowDialog();
			// The car is paused while the store is open. The OnHide handler resumes it once and
			// then clears itself.
			Store.OnHide = ()=>{
				Singleton<GameManager>.Instance.Car.Resume();
				Store.OnHide = null;
			};
			Singleton<GameManager>.Instance.Car.Pause();
			LBPopupMenu.Current.CloseMenu(true);
		}else if(name == "but_mgame"){
			Common.PlaySoundEffect("Common:button");
			WJUtils.ShowMoreGameDialog("YOUR_MORE_GAMES_APP_ID","market://search?q=lorvaria&c=apps");
		}else if(name == "but_info"){
			Common.PlaySoundEffect("Common:button");
			InfoDialog.ShowDialog();
		}else if(name == "but_app"){
			Common.PlaySoundEffect("Common:button");
			WJUtils.PromptForRating("","If you like this game please rate it to keep free updates coming. Thanks!","https://play.google.com/store/apps/details?id=com.torvilor.petfireman",false);
		}else if(name == "but_gamecenter"){
			Common.PlaySoundEffect("Common:button");
			WJUtils.GameCenterShowLeaderBoard();
		}else if(name == "view"){
			Common.PlaySoundEffect("Common:button");
			if(OnViewChange != null){
				OnViewChange();
			}
		}else{
			Common.PlaySoundEffect("Common:button");
		}
	}
}
