/*
 * Receives native-side messages by method name and forwards them to WJUtils and to the current
 * application instance when one exists.
 */
using UnityEngine;

public class WJNativeDelegate : MonoBehaviour {

	public void Native_Callback(string param)
	{
		WJUtils.Native_Callback(param);
	}
	
	public void ApplicationWillEnterForeground()
	{
		if(WJApplication.AppInstance != null)
		{
			WJApplication.AppInstance.OnApplicationWillEnterForeground();
		}
	}
	
	public void ApplicationDidEnterBackground()
	{
		if(WJApplication.AppInstance != null)
		{
			WJApplication.AppInstance.OnApplicationDidEnterBackground();
		}
	}
}
