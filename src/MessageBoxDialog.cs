/*
 * Shows a modal NGUI message box, built from a prefab under "UI Root", with either Yes/No buttons
 * or a single OK button. The static helpers create the box, Init sets its text, visible buttons
 * and callback, and Show fades and scales the "Content" child in, optionally after a delay. A
 * click starts the hide animation, which destroys the box when it ends, and reports the result
 * through the stored callback.
 */
using UnityEngine;
using Holoville.HOTween;

public class MessageBoxDialog : MonoBehaviour {
	
	public enum MessageBoxType{
		YesNo = 0,
		OK = 1,
	};
	
	public enum MessageBoxResult{
		Yes = 0,
		No = 1,
		OK = 2,
	};
	
	public delegate void OnMessageBoxCallbackDelegate(MessageBoxResult result);
	
	public UILabel LabelText;
	public UIButton ButtonYes;
	public UIButton ButtonNo;
	public UIButton ButtonOK;
	public UISprite Mask;
	
	OnMessageBoxCallbackDelegate m_callback;
	
	public static void ShowMessageYesNo(string text,OnMessageBoxCallbackDelegate callback = null,float delay = 0f){
		ShowDialog(MessageBoxType.YesNo,text,callback,delay);
	}

	public static void ShowMessage(string text,OnMessageBoxCallbackDelegate callback = null,float delay = 0f){
		ShowDialog(MessageBoxType.OK,text,callback,delay);
	}
	
	static void ShowDialog(MessageBoxType mtype,string text,OnMessageBoxCallbackDelegate callback,float delay){
		GameObject ui_root_go = GameObject.Find("UI Root");
		GameObject messagebox = NGUITools.AddChild(ui_root_go,Resources.Load("UI/Common/Prefabs/MessageBox") as GameObject);
		MessageBoxDialog msgbox = messagebox.GetComponent<MessageBoxDialog>();
		msgbox.Init(mtype,text,callback);
		msgbox.Show(delay);
	}
	
	public void Init(MessageBoxType mtype,string text,OnMessageBoxCallbackDelegate callback){
		m_callback = callback;
		LabelText.text = text;
		// Only the buttons for the chosen type stay active: YesNo hides OK, and OK hides Yes and
		// No.
		ButtonYes.gameObject.SetActive(mtype == MessageBoxType.YesNo?true:false);
		ButtonNo.gameObject.SetActive(mtype == MessageBoxType.YesNo?true:false);
		ButtonOK.gameObject.SetActive(mtype == MessageBoxType.OK?true:false);
	}
		
	public void Show(float delay){
		if(delay <= 0){
			DoShow();
		}else{
			// Keeps Content hidden until DoShow runs after the delay.
			GameObject content = transform.Find("Content").gameObject;
			content.gameObject.SetActive(false);
			Invoke("DoShow",delay);
		}
	}
	
	void DoShow(){
		Common.PlaySoundEffect("Common:popup");
		UIWidget content = transform.Find("Content").gameObject.GetComponent<UIWidget>();
		content.gameObject.SetActive(true);
		content.alpha = 0;
		// Content starts transparent at double size and tweens to full alpha and unit scale over
		// 0.3 s, while the mask fades to 0.4 alpha.
		content.transform.localScale = Vector3.one*2;
		HOTween.To(Mask,0.3f,"alpha",0.4f);
		HOTween.To(content,0.3f,"alpha",1);
		HOTween.To(content.transform,0.3f,"localScale",Vector3.one);
	}
	
	public void Hide(){
		Common.PlaySoundEffect("Common:close");
		// With the colliders off, further clicks cannot reach the box while it animates out.
		ButtonYes.collider.enabled = false;
		ButtonNo.collider.enabled = false;
		ButtonOK.collider.enabled = false;
		
		UIWidget content = transform.Find("Content").gameObject.GetComponent<UIWidget>();
		HOTween.To(Mask,0.2f,"alpha",0);
		HOTween.To(content,0.2f,"alpha",0);
		TweenParms tp = new TweenParms().Prop("localScale",Vector3.one*2).OnComplete(()=> {
			Destroy(gameObject);
		});
		HOTween.To(content.transform,0.3f,tp);
	}
	
	public void OnButtonClick(){
		Common.PlaySoundEffect("Common:button");
		Hide();
		
		// The result comes from the clicked button's GameObject name. Any name other than "Yes" or
		// "No" reports OK. The callback runs after Hide has started, and the box stays alive until
		// its scale tween ends.
		string btname = UIButton.current.name;
		if(btname == "Yes"){
			if(m_callback != null){
				m_callback(MessageBoxResult.Yes);
			}
		}else if(btname == "No"){
			if(m_callback != null){
				m_callback(MessageBoxResult.No);
			}
		}else if(btname == "Ok"){
			if(m_callback != null){
				m_callback(MessageBoxResult.OK);
			}
		}else{
			if(m_callback != null){
				m_callback(MessageBoxResult.OK);
			}
		}
	}
}
