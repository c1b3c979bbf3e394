/*
 * Every 0.3 seconds this checks whether the sleeping rigidbody has left the main camera's view. If
 * it has, the object and its children fade to HideColor, the object moves to RecoverPos and turns
 * to RecoverRotation, then everything fades back to ShowColor and the body wakes. mIsProccessing
 * stays set through that chain so later ticks start no second recovery. Stop cancels the ticks and
 * tweens and fades the root back to ShowColor.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class RigidbodyRecover : MonoBehaviour {

	/// <summary>
	/// Set when a recovery starts and cleared only by the final fade-in callback; OnTick returns
	/// early while it is true.
	/// </summary>
	protected bool mIsProccessing;

	public Vector3 RecoverPos = Vector3.zero;
	public Vector3 RecoverRotation = Vector3.zero;
	
	public Vector3 TestViewport = Vector3.zero;

	public Color ShowColor = Color.white;
	public Color HideColor = new Color(1,1,1,0);

	/* Unity Interface */
	void Start() {
		Play();
	}
	
	/* External Method */
	public void Play() {
		InvokeRepeating("OnTick",0.3f,0.3f);
		mIsProccessing = false;
	}
	
	public void Stop() {
		if(gameObject.renderer != null && gameObject.renderer.material != null) {
			Holoville.HOTween.HOTween.Kill(gameObject.renderer.material);
			Holoville.HOTween.HOTween.To(gameObject.renderer.material,0.3f,"color",ShowColor);
		}
		Holoville.HOTween.HOTween.Kill(gameObject.transform);
		
		CancelInvoke("OnTick");
	}
	
	/* Inner Method */
	void ToColorRecursively(GameObject go, Color color, Holoville.HOTween.Core.TweenDelegate.TweenCallback callback) {
		// Tweens localPosition to its own current value, so nothing moves; the 0.3-second tween
		// only carries the callback.
		Holoville.HOTween.TweenParms tp = new Holoville.HOTween.TweenParms();
		tp.Prop("localPosition",go.transform.localPosition);
		tp.OnComplete(callback);
		Holoville.HOTween.HOTween.To(go.transform,0.3f,tp);
		
		if(go.renderer != null && go.renderer.material != null) {
			Holoville.HOTween.HOTween.Kill(go.renderer.material);
			Holoville.HOTween.TweenParms tpp = new Holoville.HOTween.TweenParms();
			tpp.Prop("color",color);
			Holoville.HOTween.HOTween.To(go.renderer.material,0.3f,tpp);
		}
		
		Transform ts = go.transform;
		for(int i=0;i<ts.childCount;i++) {
			// Children get a null callback, so the completion fires once, from the root object.
			ToColorRecursively(ts.GetChild(i).gameObject,color,null);
		}
	}
	
	void OnTick() {
		 if(mIsProccessing)
			return;
		
		if (rigidbody.IsSleeping()) {
			Vector3 vp = Camera.main.WorldToViewportPoint(gameObject.transform.position);
			TestViewport = vp;
			// Viewport coordinates run from 0 to 1 across the screen, so x = 1.2 means right of
			// the view.
			if (vp.x > 1 || vp.x < 0 ||
			    vp.y > 1 || vp.y < 0) {
					mIsProccessing = true;
					
					ToColorRecursively(gameObject,HideColor,delegate() {
						gameObject.transform.position = RecoverPos;	
						Holoville.HOTween.HOTween.Kill(gameObject.transform);
						Holoville.HOTween.HOTween.To(gameObject.transform,0.6f,"rotation",RecoverRotation);
						
						ToColorRecursively(gameObject,ShowColor,delegate() {
							rigidbody.WakeUp();
							mIsProccessing = false;
						});
					});
			}
			
		}
	}
}
