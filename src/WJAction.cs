/*
 * Dialogs pop in and out through HOTween scale animations. Show shrinks the object to 30% of its
 * resting scale, animates it back and activates it. Hide animates it down to 10% and deactivates
 * it on completion. The resting scale is the one the object had when it was first shown or hidden,
 * kept on it in a WJAction component. Both pass the object and an optional callback as tween
 * parameters, which the static completion handlers unpack.
 */
using UnityEngine;
using Holoville.HOTween;

public class WJAction : MonoBehaviour {
	public delegate void OnActionDialogCompleteDelegate(GameObject go);	
	public enum DialogAnimationType {
		Scale = 0, ScaleEaseBack = 1,
	}
	
	public WJAction() {
	}
	
	private Vector3 mScale;
	
	private static Vector3 RestingScale(GameObject go) {
		WJAction action = go.GetComponent<WJAction>();
		if(action == null) {
			action = go.AddComponent<WJAction>();
			action.mScale = go.transform.localScale;
		}
		return action.mScale;
	}
	
	private static void OnActionHideDialogComplete (TweenEvent e) {
		// parms holds the GameObject at index 0 and the optional callback at index 1.
		GameObject go = (GameObject)e.parms[0];
		go.SetActive(false);
		
		if(e.parms.Length > 1 && e.parms[1] != null) {
			((OnActionDialogCompleteDelegate)e.parms[1])(go);
		}
	}	
	
	private static void OnActionShowDialogComplete (TweenEvent e) {
		GameObject go = (GameObject)e.parms[0];
		
		if(e.parms.Length > 1 && e.parms[1] != null) {
			((OnActionDialogCompleteDelegate)e.parms[1])(go);
		}
	}
	
	public static void ActionShowDialog(GameObject go, DialogAnimationType type,OnActionDialogCompleteDelegate onCompleteCallback=null) {
		Transform trans = go.transform;
		// Killing earlier tweens on the transform stops an unfinished show or hide from fighting
		// this one.
		HOTween.Kill(trans);
		
		Vector3 localScale = RestingScale(go);
		// The resting scale is the target; a scale of 1 starts at 0.3.
		trans.localScale = localScale * 0.3f;
		
		if(type == DialogAnimationType.Scale) {
			SequenceParms sp = new SequenceParms();
			sp.OnComplete(OnActionShowDialogComplete, go, onCompleteCallback);
			Sequence seq = new Sequence(sp);
			
			// Overshoots to 120%, dips to 80%, then settles at 100%, taking 0.4 seconds in all.
			seq.Append(HOTween.To(trans,0.2f,"localScale",localScale * 1.2f));
			seq.Append(HOTween.To(trans,0.1f,"localScale",localScale * 0.8f));
			seq.Append(HOTween.To(trans,0.1f,"localScale",localScale * 1.0f));
			
			seq.Play();
		}else if(type == DialogAnimationType.ScaleEaseBack) {
			TweenParms tp = new TweenParms();
			tp.OnComplete(OnActionShowDialogComplete, go, onCompleteCallback);
			tp.Ease(EaseType.EaseOutBack);
			tp.Prop("localScale",localScale);
			HOTween.To(trans,0.6f, tp);
		}
		
		if(go.activeSelf == false) {
			// Activation comes after the tween is set up, so the dialog first appears at the
			// shrunken scale.
			go.SetActive(true);
		}
	}
	
	public static void ActionHideDialog(GameObject go, DialogAnimationType type,OnActionDialogCompleteDelegate onCompleteCallback=null) {
		Transform trans = go.transform;
		HOTween.Kill(trans);
		
		Vector3 localScale = RestingScale(go);
		
		if(type == DialogAnimationType.Scale) {
			SequenceParms sp = new SequenceParms();
			sp.OnComplete(OnActionHideDialogComplete, go, onCompleteCallback);
			Sequence seq = new Sequence(sp);
			
			// Swells to 130% and then shrinks to 10% over 0.4 seconds before the completion
			// handler deactivates it.
			seq.Append(HOTween.To(trans,0.2f,"localScale",localScale * 1.3f));
			seq.Append(HOTween.To(trans,0.2f,"localScale",localScale * 0.1f));
			
			seq.Play();
		} else if(type == DialogAnimationType.ScaleEaseBack) {
			TweenParms tp = new TweenParms();
			tp.OnComplete(OnActionHideDialogComplete, go, onCompleteCallback);
			tp.Ease(EaseType.EaseInBack);
			tp.Prop("localScale",localScale * 0.1f);
			HOTween.To(trans,0.4f, tp);
		}
	}
}
