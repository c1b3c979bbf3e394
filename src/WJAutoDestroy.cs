/*
 * Destroys its object Delay seconds after a 0.01-second wait following Start.
 */
using UnityEngine;

public class WJAutoDestroy : MonoBehaviour {
	
	public float Delay = 2;
	
	/* Unity Interface */
	void Start () {
		Invoke("DoDestroySelf", 0.01f);
	}
	
	/* Inner Method */
	private void DoDestroySelf() {
		Destroy(gameObject,Delay);
	}
}
