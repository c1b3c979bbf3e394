/*
 * While a non-kinematic rigidbody sleeps, the object and all its children are tinted SleepColor,
 * and while it moves they are tinted UnsleepColor, each change fading over 0.3 seconds.
 */
using UnityEngine;

public class RigidbodyShow : MonoBehaviour {
	
	public Color SleepColor = Color.white;
	public Color UnsleepColor = new Color(0,1,1);
	
	private bool IsSleeping = true;
	
	void Start() {
		RefreshColor();
	}
	
	void Update() {
		// Only a change in sleep state retints, so the fade is not restarted every frame;
		// kinematic or absent bodies keep their last color.
		if(rigidbody != null && rigidbody.isKinematic == false && IsSleeping != (rigidbody.IsSleeping())) {
			IsSleeping = !IsSleeping;
			RefreshColor();
		}
	}
	 
	private void RefreshColor() {
		if(IsSleeping) {
			ToColorRecursively(gameObject,SleepColor);
		} else {
			ToColorRecursively(gameObject,UnsleepColor);
		}
	}
	 
	private void ToColorRecursively(GameObject go, Color color) {
		if(go.renderer != null && go.renderer.material != null) {
			Holoville.HOTween.HOTween.Kill(go.renderer.material);
			Holoville.HOTween.TweenParms tpp = new Holoville.HOTween.TweenParms();
			tpp.Prop("color",color);
			Holoville.HOTween.HOTween.To(go.renderer.material,0.3f,tpp);
		}
		
		Transform ts = go.transform;
		for(int i=0;i<ts.childCount;i++) {
			ToColorRecursively(ts.GetChild(i).gameObject,color);
		}
	}
}
