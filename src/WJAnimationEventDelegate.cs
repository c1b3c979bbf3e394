/*
 * Watches the Animation component and sends OnAnyAnimationCompleteMethod to EventTarget, with this
 * object as argument, when playback goes from playing to stopped.
 */
using UnityEngine;

[RequireComponent(typeof (Animation))]
public class WJAnimationEventDelegate : MonoBehaviour {
	
	/* Public Property */
	public GameObject EventTarget;
	public string OnAnyAnimationCompleteMethod;
	
	/* Inner Property */
	private bool m_isPlaying;
	private bool m_pauseCheck;
	
	/* Unity Interface */
	void Update () {
		if(m_pauseCheck) {
			return;
		}
		
		if (EventTarget == null || string.IsNullOrEmpty(OnAnyAnimationCompleteMethod))
			return;
		// m_isPlaying holds the last seen state, so the message goes once per play-to-stop edge.
		if (m_isPlaying == true && animation.isPlaying == false)
		{
			m_isPlaying = false;
			EventTarget.SendMessage(OnAnyAnimationCompleteMethod, gameObject, SendMessageOptions.DontRequireReceiver);
		}
		else if (m_isPlaying == false && animation.isPlaying == true)
		{
			m_isPlaying = true;
		}
	}
	
	/* Interface */
	public void PauseCheckOnce(float delay = 0.02f) {
		// Clearing the flag and skipping checks for delay seconds means a stop seen during the
		// pause is not reported.
		m_isPlaying = false;
		m_pauseCheck = true;
		Invoke("ResumeCheck", delay);
	}
	
	public void ResumeCheck() {
		m_pauseCheck = false;
	}
}
