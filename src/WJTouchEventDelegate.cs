/*
 * Turns the first screen touch into touch-begin and click messages sent by name to EventTarget.
 * Update first records whether a new touch started over an NGUI collider. CheckClick then measures
 * the tap only when it did not. The static Current holds the 3D object under the touch only while
 * a message is being sent, so receivers can read it there.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class WJTouchEventDelegate : MonoBehaviour {	
	private const int CLICK_MAX_PIXEL = 15;
	private const float CLICK_MAX_TIME = 0.3f;  // seconds

	public GameObject EventTarget;
	public string OnScreenClickMethod;
	public string OnScreenTouchBeginMethod;
	

	static public GameObject Current = null;
	
	private float m_touchBeginTime;
	private bool m_touchBeginHitNgui;
	private GameObject m_touchBeginHit3DGameObject;
	private Vector2 m_touchBeganPos;
	
	void Update()
	{		
		// Runs before CheckClick so a touch that begins this frame updates the NGUI flag before
		// the click logic reads it.
		CheckTouchBegin();
		if (!m_touchBeginHitNgui && EventTarget && !string.IsNullOrEmpty(OnScreenClickMethod))
		{
			CheckClick();	
		}
	}
	
	private void CheckTouchBegin()
	{
		if (Input.touchCount == 0)
		{
			return;
		}
		Touch touch = Input.GetTouch(0);
		if (touch.phase != TouchPhase.Began)
		{
			return;
		}
		Vector2 pos = touch.position;
		// Assumed to hit the UI until the raycast shows otherwise, which then blocks click
		// detection for this touch.
		m_touchBeginHitNgui = true;
		if (GetHit3DGameObject(ref pos, ref Current))
		{
			m_touchBeginHitNgui = false;
			m_touchBeginHit3DGameObject = Current;
			if (EventTarget && !string.IsNullOrEmpty(OnScreenTouchBeginMethod))
			{
				EventTarget.SendMessage(OnScreenTouchBeginMethod, SendMessageOptions.DontRequireReceiver);
			}			
			Current = null;
		}		
	}

	void CheckClick()
	{		
		if(Input.touchCount != 1)
		{
			return;
		}
		
		Touch touch = Input.GetTouch(0);
		if(touch.phase == TouchPhase.Began)
		{
			m_touchBeganPos = touch.position;
			m_touchBeginTime = Time.realtimeSinceStartup;
		}
		else if(touch.phase == TouchPhase.Ended)
		{
			Vector2 pos = touch.position;
			// A tap counts as a click only if it moved at most 15 px on each axis and lasted at
			// most 0.3 s. For example, a tap from (100,100) to (110,112) in 0.2 s is a click,
			// while one ending at (120,100) is not.
			if(Mathf.Abs(pos.x - m_touchBeganPos.x) > CLICK_MAX_PIXEL ||
				Mathf.Abs(pos.y - m_touchBeganPos.y) > CLICK_MAX_PIXEL || 
				(Time.realtimeSinceStartup - m_touchBeginTime) > CLICK_MAX_TIME)
			{
				return;	
			}
			Current = m_touchBeginHit3DGameObject;
			EventTarget.SendMessage(OnScreenClickMethod, SendMessageOptions.DontRequireReceiver);
			Current = null;
		}
	}
	
	/// <summary>
	/// Returns false as soon as the UI camera's ray hits any collider. Otherwise it returns true,
	/// even when this camera's ray hits nothing, and then leaves hitGameObject null.
	/// </summary>
	private bool GetHit3DGameObject(ref Vector2 pos, ref GameObject hitGameObject)
	{
		hitGameObject = null;
		RaycastHit hit;
		if (UICamera.mainCamera) 
		{
			Ray ray = UICamera.mainCamera.ScreenPointToRay(pos);
			if (Physics.Raycast(ray, out hit)) 
			{
				return false;
			}
		}		
		if (camera) 
		{
			Ray ray = camera.ScreenPointToRay(pos);
			if (Physics.Raycast(ray, out hit)) 
			{
				hitGameObject = hit.collider.gameObject;
			}
		}
		return true;
	}
}
