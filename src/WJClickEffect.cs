/*
 * On press the object darkens to PressDownColor at once, and on release or drag start it fades to
 * PressUpColor over 0.2 seconds.
 */
using UnityEngine;

public class WJClickEffect : MonoBehaviour {
	public Color PressDownColor = new Color(0.75f,0.75f,0.75f);
	public Color PressUpColor = Color.white;
	
	/// <summary>
	/// Keeps repeated press or release events from restarting the tint.
	/// </summary>
	private bool m_isPressEffectOn;

	private void OnPress(bool isDown) {
		if (isDown) {
			PressEffectOn();
		} else {
			PressEffectOff();
		}
	}
	
	private void OnDragStart() {
		PressEffectOff();
	}
	
	private void PressEffectOn() {
		if(m_isPressEffectOn == false) {
			m_isPressEffectOn = true;
			
			// Any error thrown by iTween is caught and ignored.
			try {
				iTween.ColorUpdate(gameObject, PressDownColor, 0);
			} catch {
				// Droped
			}
		}
	}
	
	private void PressEffectOff() {
		if(m_isPressEffectOn == true) {
			m_isPressEffectOn = false;
			
			try {
				iTween.ColorTo(gameObject, PressUpColor, 0.2f);
			} catch {
				// Droped
			}
		}
	}
}
