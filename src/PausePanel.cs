/*
 * Holds the pause popup's buttons. SetButtonEnable switches all five at once. The sound button
 * toggles WJSound2D.Mute and swaps its sprite to show the current state.
 */
using UnityEngine;

public class PausePanel : PopupBoxBase
{
	#region Resource编辑
	public UIButton BtnContinue;
	public UIButton BtnReplay;
	public UIButton BtnExit;
	public UIButton BtnSound;
	public UIButton BtnCamera;
	#endregion
	
    #region 重写OnWidgetReady
	protected override void SuperStart()
	{
		base.SuperStart();
		this.RefreshSoundButton();
		// The handler is bound by method name, so renaming OnClickSound silently detaches it from
		// the button.
		this.BtnSound.onClick.Add(new EventDelegate(this, "OnClickSound"));
	}
	#endregion

	// 控制界面禁用
	public void SetButtonEnable(bool enable)
	{
		this.BtnContinue.enabled = enable;
		this.BtnCamera.enabled = enable;
		this.BtnSound.enabled = enable;
		this.BtnReplay.enabled = enable;
		this.BtnExit.enabled = enable;
	}

	// Buttons和事件响应
	// 刷新声音按钮
	protected void RefreshSoundButton()
	{
		UISprite sprite = this.BtnSound.gameObject.GetComponent<UISprite>();
		if (WJSound2D.Mute)
		{
			// The shown sprite and the button's normal sprite are both changed, so the button does
			// not go back to the old image when its hover or press state resets.
			sprite.spriteName = "BtnSound01";
			this.BtnSound.normalSprite = "BtnSound01";
		}
		else
		{
			sprite.spriteName = "BtnSound";
			this.BtnSound.normalSprite = "BtnSound";
		}
		sprite.MakePixelPerfect();
	}

	// 打开关闭声音
	protected void OnClickSound()
	{
		WJSound2D.Mute = !WJSound2D.Mute;
		this.RefreshSoundButton();
	}
}
