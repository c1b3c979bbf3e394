/*
 * Runs a scene change behind an overlay. GotoScene adds a loading scene whose UIPanel fades in,
 * then a blank scene is loaded, the target scene loads asynchronously, and the overlay fades out
 * and destroys itself. Static fields carry the target and the timings from GotoScene to the
 * overlay instance. PBase.IsLoading blocks a second change until ReleaseSelf clears it.
 */
using UnityEngine;
using Holoville.HOTween;

public class LoadingScene : MonoBehaviour {
	public static float FADE_TIME = 1f;
	public static float LOADING_MIN_TIME = 0.6f;
	private static string ToNextScene = string.Empty;
	
	AsyncOperation m_asyncLoading;
	float m_startLoadingTime;

	public static void GotoScene(string toSceneKey, string loadingSceneName = "LoadingScene", float fade_time = 1f, float loading_min_time = 0.6f){
		// If a change is already running, the call does nothing and its arguments are ignored.
		if(PBase.IsLoading){
			return;
		}
            FADE_TIME = fade_time;
		LOADING_MIN_TIME = loading_min_time;
		ToNextScene = toSceneKey;
		PBase.IsLoading = true;
		Application.LoadLevelAdditive(loadingSceneName);
		GameObject lb = GameObject.Find("_LBLibraryUnity_");
		if(lb != null){
			lb.transform.parent = null;
		}
	}
	
	void Awake(){
		UIPanel panel = gameObject.GetComponent<UIPanel>();
		panel.alpha = 0;
	}
	
	void Start () {
		// Keeps the overlay alive through the LoadLevel calls that follow, which replace the
		// current scene.
		DontDestroyOnLoad(gameObject);
		UIPanel panel = gameObject.GetComponent<UIPanel>();
		TweenParms tp = new TweenParms().Prop("alpha",1.0f).OnComplete(LoadNextScene);
		HOTween.To(panel,FADE_TIME,tp);
	}
	
	void LoadNextScene(){
		m_startLoadingTime = Time.realtimeSinceStartup;
		Application.LoadLevel("LoadingBlankScene");
		Invoke("LoadNextSceneAsync",0.3f);
	}
	
	void LoadNextSceneAsync(){
		Debug.Log("Start Load Scene Async.");
		if(ToNextScene != string.Empty){
			m_asyncLoading = Application.LoadLevelAsync(ToNextScene);
			InvokeRepeating("CheckLoadProgress",0.1f,0.1f);
			ToNextScene = string.Empty;
		}
	}
	
	void CheckLoadProgress(){
		if(m_asyncLoading.isDone == true){
			CancelInvoke("CheckLoadProgress");
			// Waits out the rest of LOADING_MIN_TIME, counted from LoadNextScene. With 0.6 and
			// 0.25 s already passed, LoadComplete runs after 0.35 s. Once the minimum is past, it
			// runs at once.
			float time = LOADING_MIN_TIME-(Time.realtimeSinceStartup-m_startLoadingTime);
			if(time < 0){
				time = 0;
			}
			Invoke("LoadComplete",time);
		}
	}
	
	void LoadComplete(){
		UIPanel panel = gameObject.GetComponent<UIPanel>();
		TweenParms tp = new TweenParms().Prop("alpha",0.0f).OnComplete(ReleaseSelf);
		HOTween.To(panel,FADE_TIME,tp);
	}
	
	void ReleaseSelf(){
		DestroyImmediate(gameObject,true);
		PBase.IsLoading = false;
	}
}
