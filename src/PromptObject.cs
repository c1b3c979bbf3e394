/*
 * Shows a pulsing hint icon over a world object. A sprite is added under "UI Root" and placed by
 * projecting the target's position through the main camera into the UI camera. It then loops
 * between visible and transparent, and between 115% and 85% of the requested scale. The looping
 * tweens are stored so StopAllTweener can kill them before a new show or a hide. HidePrompt fades
 * the icon out and returns it to unit scale. Subclasses can change the atlas, sprite and placement
 * by overriding Init and RefreshPrompt.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class PromptObject {
	protected UISprite mPromptIcon;
	protected ABSTweenComponent mPromptColorTweenComponent;
	protected ABSTweenComponent mPromptScaleTweenComponent;
	protected ABSTweenComponent mPromptPosTweenComponent;

	public UISprite PromptIcon{
		get{
			return mPromptIcon;
		}
	}

	public PromptObject(){
		// Init is virtual and called from here, so an override runs before the subclass
		// constructor body.
		Init();
	}

	protected void AddPromptIcon(string uiAtlasPath,string spriteName){
		mPromptIcon = NGUITools.AddSprite(GameObject.Find("UI Root"),Resources.Load(uiAtlasPath,typeof(UIAtlas)) as UIAtlas,spriteName);
		mPromptIcon.MakePixelPerfect();
		mPromptIcon.name = "Ignore me~";
	}
	
	protected void StopAllTweener(){
		if(mPromptColorTweenComponent != null){
			mPromptColorTweenComponent.Kill();
			mPromptColorTweenComponent = null;
		}
		if(mPromptScaleTweenComponent != null){
			mPromptScaleTweenComponent.Kill();
			mPromptScaleTweenComponent = null;
		}
		if(mPromptPosTweenComponent != null){
			mPromptPosTweenComponent.Kill();
			mPromptPosTweenComponent = null;
		}
	}
	
	protected virtual void Init(){
		AddPromptIcon("UI/P001/Atlas/P001UI","tip002");
		// The icon starts fully transparent, so it is invisible until ShowPrompt.
		mPromptIcon.color = new Color(1,1,1,0);
	}

	protected virtual void RefreshPrompt(GameObject promptTarget){
		// Maps the target from world to screen space through Camera.main, then from screen to UI
		// world space through UICamera.mainCamera. Zeroing z keeps the icon on the UI plane.
		Vector3 v = UICamera.mainCamera.ScreenToWorldPoint(Camera.main.WorldToScreenPoint(promptTarget.transform.position));
		v.z = 0;
		mPromptIcon.transform.position = v;
	}

	public virtual void ShowPrompt(GameObject promptTarget,float scale){
		if(promptTarget == null){
			return;
		}
		RefreshPrompt(promptTarget);
		
		StopAllTweener();
		Sequence seq = new Sequence();
		seq.Append(HOTween.To(mPromptIcon,0.6f,new TweenParms().Prop("color",Color.white)));
		seq.Append(HOTween.To(mPromptIcon,0.6f,new TweenParms().Prop("color",new Color(1,1,1,0))));
		// A loops value of -1 repeats the sequence until StopAllTweener kills it.
		seq.loops = -1;
		mPromptColorTweenComponent = seq;
		mPromptColorTweenComponent.PlayForward();
		
		mPromptIcon.transform.localScale = new Vector3(scale,scale,1);
		seq = new Sequence();
		// With scale 2, the icon pulses between 2.3 and 1.7, one cycle every 1.2 s.
		seq.Append(HOTween.To(mPromptIcon.transform,0.6f,new TweenParms().Prop("localScale",new Vector3(scale+0.15f*scale,scale+0.15f*scale,1f))));
		seq.Append(HOTween.To(mPromptIcon.transform,0.6f,new TweenParms().Prop("localScale",new Vector3(scale-0.15f*scale,scale-0.15f*scale,1f))));
		seq.loops = -1;
		mPromptScaleTweenComponent = seq;
		mPromptScaleTweenComponent.PlayForward();
	}
	
	public virtual void HidePrompt(){
		StopAllTweener();
		
		mPromptScaleTweenComponent = HOTween.To(mPromptIcon.transform,0.3f,new TweenParms().Prop("localScale",Vector3.one));
		mPromptColorTweenComponent = HOTween.To(mPromptIcon,0.3f,new TweenParms().Prop("color",new Color(1,1,1,0)));
	}
}
