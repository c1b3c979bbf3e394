/*
 * Full-screen colour or image fade drawn by its own camera, loaded from a prefab. The static
 * ShowScreenFade instantiates the prefab and fills the fields synchronously, so they are set
 * before Start runs. Start then sizes the "_ScreenFade" child and starts the iTween alpha fade.
 * When the fade ends, the callback runs, optionally after a wait. The caller keeps the instance,
 * can fade it again through the instance ShowScreenFade, and must call Release to destroy it.
 */
using System.Collections.Generic;
using UnityEngine;

public class WJScreenFade : MonoBehaviour
{
	public enum FadeMode {
		FadeIn,
		FadeOut
	}
	public delegate void OnCompleteDelegate (WJScreenFade fade);
	
	private Color m_fadeColor;
	private Texture2D m_texture;
	private float m_rotationZ;
	private float m_fadeTime;
	private float m_waitTime;
	private FadeMode m_fadeMode;
	private OnCompleteDelegate m_onComplete;
	
	void Start ()
	{
		DoFadeInit ();
	}
	
	/// <summary>
	/// With a texture, the quad is scaled so the image covers the whole screen while keeping its
	/// aspect ratio. For example, a 1024x768 image on a 960x640 screen gives scales 0.9375 and
	/// 0.833, so width fills to 960 and height becomes 720. That is 40 px beyond each edge, which
	/// sets the diffH offset used below.
	/// </summary>
	private void DoFadeInit ()
	{
		GameObject go = transform.Find ("_ScreenFade").gameObject;
		Transform t = go.transform;
		if (m_texture != null) {						
			go.renderer.material.mainTexture = m_texture;
			// Only these quarter-turn angles swap the screen's width and height for the fit
			// calculation.
			bool rotationZ90 = (m_rotationZ == 90.0f || m_rotationZ == -90.0f || m_rotationZ == 270.0f || m_rotationZ == -270.0f);
			float imageScale = m_texture.width / (float)m_texture.height;
			float screanScaleW = Screen.width / (float)m_texture.width;
			float screanScaleH = Screen.height / (float)m_texture.height;
			float screenWidth = Screen.width;
			float screenHeight = Screen.height;
			if (rotationZ90) {
				screanScaleW = Screen.height / (float)m_texture.width;
				screanScaleH = Screen.width / (float)m_texture.height;
				screenWidth = Screen.height;
				screenHeight = Screen.width;
			}
			float imageWidth;
			float imageHeight;
			if (screanScaleW > screanScaleH) {
				imageWidth = screenWidth;
				imageHeight = imageWidth / imageScale;
			} else {
				imageHeight = screenHeight;
				imageWidth = imageHeight * imageScale;
			}
			float diffW = (imageWidth - Screen.width) / 2;
			float diffH = (imageHeight - Screen.height) / 2;
			// The enlarged image rectangle's corners are projected through this camera and taken
			// into local space, and their difference becomes the quad's scale.
			Vector3 leftUpWorld = transform.InverseTransformPoint (
				camera.ScreenToWorldPoint (new Vector3 (-diffW, -diffH, 0)));
			Vector3 rightDownWorld = transform.InverseTransformPoint (
				camera.ScreenToWorldPoint (new Vector3 (Screen.width + diffW, Screen.height + diffH, 0)));
			float worldWidth = rightDownWorld.x - leftUpWorld.x;
			float worldHeight = rightDownWorld.y - leftUpWorld.y;
			t.localScale = new Vector3 (worldWidth, worldHeight, 1);
			// rotation
			t.localRotation = Quaternion.Euler (0, 0, m_rotationZ);
		} else {
			go.renderer.material.mainTexture = null;
			// Without a texture, a fixed scale is used for a plain coloured quad.
			t.localScale = new Vector3(20, 20, 1);
		}
		DoFade ();
	}

	/// <summary>
	/// Sets the start alpha first, so the quad never shows the previous fade's alpha. For example,
	/// FadeIn starts at 0 and rises to 1, and FadeOut does the reverse. iTween calls OnFadeComplete
	/// on this object by name when the fade ends.
	/// </summary>
	private void DoFade ()
	{
		GameObject go = transform.Find ("_ScreenFade").gameObject;
		Color c = m_fadeColor;
		if (m_fadeTime > 0) {
			if (m_fadeMode == FadeMode.FadeIn) {
				c.a = 0.0f;
				go.renderer.material.color = c;
				iTween.FadeTo (go, iTween.Hash ("amount", 1, "time", m_fadeTime,
											"oncomplete", "OnFadeComplete",
											"oncompletetarget", gameObject));
			} else {
				c.a = 1.0f;
				go.renderer.material.color = c;
				iTween.FadeTo (go, iTween.Hash ("amount", 0, "time", m_fadeTime,
											"oncomplete", "OnFadeComplete",
											"oncompletetarget", gameObject));
			}
		} else {
			// With no fade time, the final alpha is applied at once and the callback goes through
			// the delayed coroutine, which waits m_waitTime first.
			int alpha = (m_fadeMode == FadeMode.FadeIn) ? 1 : 0;
			c.a = alpha;
			go.renderer.material.color = c;
			StartCoroutine("DelayInvokeCallback");
		}
	}

	/// <summary>
	/// Does nothing without a callback. A positive wait time defers the callback through the
	/// coroutine.
	/// </summary>
	private void OnFadeComplete ()
	{
		if (m_onComplete != null) {
			if (m_waitTime > 0) {
				StartCoroutine("DelayInvokeCallback");
			} else {
				m_onComplete (this);
			}
		}
	}

	private System.Collections.IEnumerator DelayInvokeCallback ()
	{
		yield return new WaitForSeconds (m_waitTime);
		if (m_onComplete != null) {
			m_onComplete (this);
		}
	}

	/// <summary>
	/// The prefab must carry a camera, this component and a "_ScreenFade" child with a renderer.
	/// The given depth orders this camera against the scene's other cameras.
	/// </summary>
	private static WJScreenFade CreateScreenFadeObject (float cameraDepth)
	{
		GameObject go = (GameObject)Instantiate (Resources.Load ("Prefabs/_CameraScreenFade"));
		go.camera.depth = cameraDepth;
		return go.GetComponent<WJScreenFade> ();
	}

	/**
	 * release 
	 */
	public void Release ()
	{
		GameObject.Destroy (gameObject);
	}

	/**
     * Show single color screen fade,be careful to call Release method after fade done
	 * @param 	mode 	FadeIn or FadeOut
	 * @param 	color 	fade color
	 * @param 	time 	fade time
     * @param	onComplete 	callback function when fade done.
     * @param	cameraDepth 	camera depth, default=100 
     * @return return WJScreenFade instance, call release function to remove GameObject
     */
	public static WJScreenFade ShowScreenFade (FadeMode mode, Color color,
											float time, OnCompleteDelegate onComplete, 
											float cameraDepth = 100)
	{
		return ShowScreenFade (mode, color, null, 0, time, 0, onComplete, 
								cameraDepth);
	}
	
	/**
	 * Show single color by texture screen fade, be careful to call Release method
     * 
	 * @param 	mode 	FadeIn or FadeOut
     * @param	color	fade over color
     * @param	texture	fade image texture
     * @param	rotationZ	image texture rotation
     * @param	time	fade time
     * @param	waitTime	wait time
     * @param 	onComplete 	fade done callback function
     * @param 	cameraDepth	default = 100
     * @return 	return WJScreenFade instance, call release function to remove GameObject
	 */
	public static WJScreenFade ShowScreenFade (FadeMode mode, Color color,
								Texture2D texture, float rotationZ,
								float time, float waitTime, 
								OnCompleteDelegate onComplete, float cameraDepth = 100)
	{
		WJScreenFade screenFade = CreateScreenFadeObject (cameraDepth);
		screenFade.m_fadeColor = color;
		screenFade.m_texture = texture;
		screenFade.m_rotationZ = rotationZ;
		screenFade.m_fadeTime = time;
		screenFade.m_waitTime = waitTime;
		screenFade.m_onComplete = onComplete;
		screenFade.m_fadeMode = mode;
		return screenFade;
	}
	
	/**
	 * reshow fade
	 * @param mode 	fade mode, fade in or fade out
	 * @param onComplete	fade done callback
	 * @param 	time 	fade time, if not set, use previous fade setting time
	 */
	public void ShowScreenFade (FadeMode mode, OnCompleteDelegate onComplete = null, float time = -1)
	{
		// The callback is always replaced, so omitting it clears any earlier one. A time of -1
		// keeps the previous fade time.
		m_fadeMode = mode;
		m_onComplete = onComplete;
		if (time != -1) {
			m_fadeTime = time;
		}
		DoFade ();
	}
}
