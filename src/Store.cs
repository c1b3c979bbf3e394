/*
 * Pops up the purchase dialog for the full unlock. ShowDialog instantiates the store prefab under
 * the centre anchor and sets IsShowed, which blocks a second copy until OnDestroy clears it. Ads
 * that were visible are hidden while the store is open and shown again after it hides. Buttons
 * stay disabled until the show animation ends. A successful purchase or restore refreshes the
 * view, raises OnStorePurchasedCallback and schedules an automatic close three seconds later.
 */
using Holoville.HOTween;
using UnityEngine;
public class Store : PopupBoxBase
{
	public delegate void EventStore();
	public delegate void EventStoreHide();
	public delegate void EventStorePurchasedCallback();
	
	#region Resource编辑
	public UIButton RestoreBut;
	public UIButton CloseBut;
	public UIButton BuyallBut;
	public UILabel  BuyallPrice;
    public UISprite OwnedIcon; // 已拥有图标
	#endregion
	
	#region 成员
	public static bool IsShowed = false;
	public static EventStoreHide OnHide = null;
	/// <summary>
	/// Records whether ads were visible when the store opened, so they are brought back on hide
	/// only in that case.
	/// </summary>
	protected bool mIsAdsVisible;
	
	private const int RESTORE_TAG = 9001;
	private const int PURCHASED_TAG = 9002;
	#endregion
	
	#region static 静态
	public static event EventStorePurchasedCallback OnStorePurchasedCallback;
	// 显示窗口
	public static void ShowDialog()
	{
		if (IsShowed)
		{
			return;
		}
		
		GameObject dialogRoot = GameObject.Find("UI Root/Screen_Center");
		
		GameObject go = WJUtils.InstantiatePrefab("UI/Base/Prefabs/Store", dialogRoot, true);
		go.SetActive(true);
		IsShowed = true;
	}
	#endregion

	#region 重写 OnWidgetReady
	protected override void SuperAwake()
	{
		base.SuperAwake();
		// The restore button is hidden from the start, but SetButtonEnable still toggles its
		// enabled flag along with the others.
		RestoreBut.gameObject.SetActive(false);
	}
	
	protected override void SuperStart()
	{
		base.SuperStart();
		this.mIsAdsVisible = WJUtils.IsAdsVisible();
		if (this.mIsAdsVisible) WJUtils.HideAds();
		this.Show(0.1f, null);
		// Buttons are disabled for the length of the show animation; OnShowedOver enables them.
		this.SetButtonEnable(false);
		this.Refresh();		
	}
	
	protected override void OnShowedOver ()
	{
		base.OnShowedOver ();
		if (this.mIsAdsVisible) WJUtils.HideAds();
		this.SetButtonEnable(true);
		this.Refresh();
	}
	
	protected override void OnHidedOver () 
	{
		base.OnHidedOver ();
		if (this.mIsAdsVisible) Common.ShowAdsLastPos();
	}
	
	void OnDestroy()
	{
		IsShowed = false;
	}
	#endregion
	
	#region Button 响应
	public void OnClickBuyall()
	{
		WJUtils.InAppPurchase(PURCHASED_TAG, Common.QueryGetAllIapId(), new WJUtils.OnActionCallbackDelegate(this.OnIapCallback));
	}
	
	public void OnClickClose()
	{
		// Cancelling the pending automatic close stops a manual click from being followed by a
		// second close three seconds after a purchase.
		CancelInvoke("OnClickClose");
		this.SetButtonEnable(false);
		this.Hide(delegate() {
			if (Store.OnHide != null)
			{
				Store.OnHide();
			}
			// The object is destroyed 0.3 s after the hide completes and OnHide has been raised,
			// and OnDestroy then clears IsShowed.
			Destroy(gameObject, 0.3f);
		}, false);
	}
	
	public void OnClickRestore()
	{
		WJUtils.InAppRestore(RESTORE_TAG, new WJUtils.OnActionCallbackDelegate(this.OnIapCallback));
	}
	#endregion
	
	#region 成员函数
	private void Refresh()
	{
		// 是否已经拥有所有关卡
		bool isOwned = false;
		// 内购物品
		isOwned = Common.IsInAppPurchased();
        // 已拥有图标
        this.OwnedIcon.gameObject.SetActive(isOwned);
		// 显示价格
		this.BuyallPrice.gameObject.SetActive(!isOwned);
		this.BuyallPrice.text = Common.GetProductPriceByIapId(Common.QueryGetAllIapId());
		// 如果全部购买,则不需要允许点击了
		if (isOwned)
		{
			this.SetButtonEnable(false);
		}
		// When everything is owned, all buttons were just disabled. Re-enabling Close keeps a way
		// out of the dialog.
		this.CloseBut.enabled = true;
	}
	
	private void SetButtonEnable(bool enable)
	{
        this.RestoreBut.enabled = enable;
		this.CloseBut.enabled = enable;
		this.BuyallBut.enabled = enable;
	}
	
	private void OnIapCallback(int callbackTag, string callbackValue)
	{
		// 交易成功 或 交易恢复成功
		if (callbackTag == PURCHASED_TAG || callbackTag == RESTORE_TAG && callbackValue == "R")
		{
			// 刷新界面
			this.Refresh();
			// 发送内购成功消息
			if (Store.OnStorePurchasedCallback != null)
			{
				Store.OnStorePurchasedCallback();
			}
			// 3秒自动退出
			CancelInvoke("OnClickClose");
			Invoke("OnClickClose", 3);
		}
	}
	#endregion
}
