/*
 * Deactivates its object Delay seconds after each enable; SetDelay restarts that countdown with a
 * new delay.
 */
using UnityEngine;

public class WJAutoInactive : MonoBehaviour {
	
	public float Delay = 2;

	/* Interface */
	public void SetDelay(float delay) {
		// Cancelling first keeps only one countdown pending.
		CancelInvoke("DoInactiveSelf");
		Delay = delay;
		Invoke("DoInactiveSelf", Delay);
	}
	
	/* Unity Interface */
	void OnEnable () {
		Invoke("DoInactiveSelf", Delay);
	}
	
	/* Inner Method */
	private void DoInactiveSelf() {
		gameObject.SetActive(false);
	}
}
