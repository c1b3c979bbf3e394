/*
 * Turns the back and camera button clicks into events for subscribers, and can hide its child
 * named Camera.
 */
using UnityEngine;

public class MiniGameMenu : MonoBehaviour 
{
	public delegate void EventClickButton();
	
	public event EventClickButton OnClickGoToMainScene;
	public event EventClickButton OnClickTakePhoto;

	public void OnClickGoback()
	{
		// With no subscriber the event is null, so the click is ignored.
		if (OnClickGoToMainScene != null)
		{
			OnClickGoToMainScene();
		}
	}

	public void OnClickCamera()
	{
		if (OnClickTakePhoto != null)
		{
			OnClickTakePhoto();
		}
	}

	public void DisableCamera()
	{
		WJUtils.FindGameObjectByNameInAllChildren(this.gameObject, "Camera").SetActive(false);
	}

}
