/*
 * Frees unused assets and collects garbage, then loads the scene named in ToSceneName if one was
 * set.
 */
using UnityEngine;

public class WJLoadingScene : MonoBehaviour {
	
	public static string ToSceneName = null; // Mutliple Global
	
	// Unity Ininterface
	void Start () {
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
		
		if(ToSceneName != null) {
			Application.LoadLevel(ToSceneName);
			WJUtils.SharedInstance.HideSceneLoading(null);
		}
	}
}
