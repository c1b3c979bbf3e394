/*
 * Shows the failure popup. It spawns the player in a looping worried animation, and once the show
 * animation ends it counts the best and used times through JumpyNumber. Two seconds later it pops
 * in the OK and replay buttons. The caller sets UseTime and RecordTime before the panel finishes
 * showing; otherwise both read 9999.
 */
using Holoville.HOTween;
using UnityEngine;
public class FailurePanel : PopupBoxBase
{
	#region Resource编辑
	public JumpyNumber BestTime;
	public JumpyNumber DoneTime;
	public UIButton    BtnReplay;
	public UIButton    BtnOk;
	#endregion
	
	#region 成员
	public int UseTime{get; set;}
	public int RecordTime{get; set;}
	
	protected GameObject mCharacterRoot;
	#endregion
	
	#region 重写 OnWidgetReady
	protected override void SuperAwake ()
	{
		base.SuperAwake ();
		this.UseTime = 9999;
		this.RecordTime = 9999;
		// Both buttons start hidden and appear only when OnFinish pops them in, so the player
		// can't leave before the times have been shown.
		this.BtnReplay.gameObject.SetActive(false);
		this.BtnOk.gameObject.SetActive(false);
	}
	
	protected override void SuperStart()
	{
		base.SuperStart();
		
		// 生成角色
		this.mCharacterRoot 	= WJUtils.FindGameObjectByNameInAllChildren(gameObject, "Character");
		Entity playerEntity 	= Singleton<GameManager>.Instance.GeneratePlayer(this.mCharacterRoot);
		playerEntity.PlayAnimation("Anxious_02", WrapMode.Loop, 0.1f, 0.9f);
		WJUtils.SetShader(playerEntity.gameObject, Shader.Find("Unlit/Texture"));
	}
	
	protected override void OnShowedOver ()
	{
		base.OnShowedOver ();
		this.BestTime.ResultValue = this.RecordTime;
		this.DoneTime.ResultValue = this.UseTime;		
		// The used-time counter steps every 0.15 s by a tenth of the remaining gap, at least one;
		// counting from 0 toward 45, the first step is 4.
		this.DoneTime.TickTime = 0.15f;
		this.DoneTime.JumpyFactor = 0.1f;
		// OnFinish is called by name through Invoke, so renaming it stops the buttons from
		// appearing.
		Invoke("OnFinish", 2);
	}

    protected void OnFinish()
    {
		this.Popup(this.BtnOk.gameObject);
		this.Popup(this.BtnReplay.gameObject);
	}

    protected void Popup(GameObject go)
    {
		go.SetActive(true);
		// Each button grows from 0.3 scale to full size and fades in over 0.3 s; the button object
		// must carry a UISprite for the fade.
		go.transform.localScale = Vector3.one * 0.3f;
		TweenParms tParms = new TweenParms();
		tParms.Prop("localScale", Vector3.one);
		tParms.Ease(EaseType.EaseOutBack);
		HOTween.To(go.transform, 0.3f, tParms);
		UISprite sprite = go.GetComponent<UISprite>();
		sprite.alpha = 0;
		HOTween.To(sprite, 0.3f, "alpha", 1f);
	}
	
	#endregion
}
