/*
 * Base of the object that starts the application in the first scene. It marks itself to survive
 * scene loads, so work it schedules (Invoke, coroutines) still runs after the next level is
 * loaded, and calls OnApplicationStart once, from Start. AppInstance lets WJNativeDelegate pass
 * the platform's foreground, background and more-games events to it.
 */
using UnityEngine;

public class WJApplication : MonoBehaviour
{
	public enum MoreGameEvent
	{
		Show,
		Selected,
		Close,
	}

	public static WJApplication AppInstance { get; private set; }

	void Awake()
	{
		AppInstance = this;
		DontDestroyOnLoad(gameObject);
	}

	void Start()
	{
		OnApplicationStart();
	}

	public virtual void OnApplicationStart()
	{
	}

	public virtual void OnApplicationWillEnterForeground()
	{
	}

	public virtual void OnApplicationDidEnterBackground()
	{
	}

	public virtual void OnMoreGameEvent(MoreGameEvent e)
	{
	}
}
