/*
 * The studio's helpers that run inside the game: finding objects by name below a root, putting
 * prefabs and objects under a parent while keeping their local placement, converting between
 * screen pixels, dp and NGUI units, screen-space distances and hit tests, file paths, and taking
 * a screenshot with a watermark. The calls into the phone (ads, purchases, sharing...) are the
 * other half of this class.
 */
using UnityEngine;
using System.IO;

public static partial class WJUtils
{
	public enum ChartboostLocation
	{
		Default,
		Startup,
		HomeScreen,
	}

	public delegate void OnActionCallbackDelegate(int callbackTag, string callbackValue);

	private static Texture2D s_lastScreenshot;
	private static string s_lastScreenshotPath;

	#region 查找
	/// <summary>
	/// Depth first through every child in sibling order, inactive ones included; the root itself
	/// is not compared. Null when nothing has the name or the root is null.
	/// </summary>
	public static GameObject FindGameObjectByNameInAllChildren(this GameObject root, string name)
	{
		if (root == null)
		{
			return null;
		}
		Transform t = root.transform;
		for (int i = 0; i < t.childCount; i++)
		{
			GameObject child = t.GetChild(i).gameObject;
			if (child.name == name)
			{
				return child;
			}
			GameObject found = FindGameObjectByNameInAllChildren(child, name);
			if (found != null)
			{
				return found;
			}
		}
		return null;
	}

	/// <summary>
	/// A direct child (or a path of children) first, then any deeper one.
	/// </summary>
	public static GameObject FindGameObjectByName(this GameObject parent, string name)
	{
		if (parent == null)
		{
			return null;
		}
		Transform t = parent.transform.Find(name);
		if (t != null)
		{
			return t.gameObject;
		}
		return FindGameObjectByNameInAllChildren(parent, name);
	}

	/// <summary>
	/// Gives every renderer of the object and of all its children the shader, on the renderer's
	/// own material, so other users of the same material keep theirs.
	/// </summary>
	public static void SetShader(this GameObject go, Shader shader)
	{
		if (go == null || shader == null)
		{
			return;
		}
		Renderer r = go.renderer;
		if (r != null)
		{
			foreach (Material m in r.materials)
			{
				m.shader = shader;
			}
		}
		Transform t = go.transform;
		for (int i = 0; i < t.childCount; i++)
		{
			SetShader(t.GetChild(i).gameObject, shader);
		}
	}
	#endregion

	#region 创建
	/// <summary>
	/// Instantiates the prefab at the Resources path, under the parent when one is given, with the
	/// prefab's own local position, rotation and scale. Null when there is no such prefab. The
	/// last argument changes nothing: the local values are kept either way.
	/// </summary>
	public static GameObject InstantiatePrefab(string resPath, GameObject parent = null, bool flag = false)
	{
		GameObject prefab = Resources.Load(resPath) as GameObject;
		if (prefab == null)
		{
			Debug.Log("WJUtils.InstantiatePrefab: no prefab at " + resPath);
			return null;
		}
		GameObject go = Object.Instantiate(prefab) as GameObject;
		if (parent != null)
		{
			AddChild(parent, go);
		}
		return go;
	}

	/// <summary>
	/// Moves the child under the parent and keeps its local position, rotation and scale. A null
	/// child is ignored. The last argument changes nothing: the local values are kept either way.
	/// </summary>
	public static void AddChild(GameObject parent, GameObject child, bool flag = false)
	{
		if (child == null)
		{
			return;
		}
		Transform t = child.transform;
		Vector3 pos = t.localPosition;
		Quaternion rot = t.localRotation;
		Vector3 scale = t.localScale;
		t.parent = parent.transform;
		t.localPosition = pos;
		t.localRotation = rot;
		t.localScale = scale;
	}
	#endregion

	#region 单位换算
	/// <summary>
	/// Screen pixels to NGUI units of the active UI Root; 1:1 when there is none.
	/// </summary>
	public static float Pixel2Ngui(float pixel)
	{
		UIRoot root = WJNGUITools.GetActiveUIRoot();
		return root != null ? pixel * root.pixelSizeAdjustment : pixel;
	}

	public static Vector2 Pixel2Ngui(Vector2 pixel)
	{
		return new Vector2(Pixel2Ngui(pixel.x), Pixel2Ngui(pixel.y));
	}

	public static float Pixel2Dp(float pixel)
	{
		return pixel * 160f / Dpi();
	}

	public static Vector3 Dp2Pixel(Vector3 dp)
	{
		return dp * (Dpi() / 160f);
	}

	/// <summary>
	/// The screen's dpi, or Android's baseline 160 when the device does not tell.
	/// </summary>
	private static float Dpi()
	{
		return Screen.dpi > 0f ? Screen.dpi : 160f;
	}
	#endregion

	#region 屏幕计算
	public static int RandomInt(int max)
	{
		return max > 0 ? Random.Range(0, max) : 0;
	}

	/// <summary>
	/// How far apart the two objects are on screen, in NGUI units. Each is projected by its own
	/// camera: the UI camera for objects under a UI Root, the main camera otherwise.
	/// </summary>
	public static float QueryDistanceInScreen(GameObject a, GameObject b)
	{
		Vector3 pa = QueryCamera(a).WorldToScreenPoint(a.transform.position);
		Vector3 pb = QueryCamera(b).WorldToScreenPoint(b.transform.position);
		pa.z = 0f;
		pb.z = 0f;
		return Pixel2Ngui((pa - pb).magnitude);
	}

	/// <summary>
	/// Signed angle in degrees, counter-clockwise from one direction to the other.
	/// </summary>
	public static float CalcIncludedAngle(Vector2 from, Vector2 to)
	{
		float cross = from.x * to.y - from.y * to.x;
		return (float)System.Math.Atan2(cross, Vector2.Dot(from, to)) * Mathf.Rad2Deg;
	}

	/// <summary>
	/// Whether the ray through the screen point meets a collider of the object (or of one of its
	/// children when includeChildren is set). Every hit along the ray counts, so a collider in
	/// front of the object does not hide it.
	/// </summary>
	public static bool IsScreenPointHitGameObject(Vector3 screenPos, GameObject go, Camera camera, bool includeChildren)
	{
		RaycastHit hit;
		return RaycastObject(camera.ScreenPointToRay(screenPos), go, includeChildren, out hit);
	}

	public static bool IsScreenPointHitGameObject(Vector3 screenPos, GameObject go, out RaycastHit hit)
	{
		return RaycastObject(QueryCamera(go).ScreenPointToRay(screenPos), go, true, out hit);
	}

	public static bool IsWorldPointHitGameObject(Vector3 worldPos, GameObject go, out RaycastHit hit)
	{
		return IsScreenPointHitGameObject(QueryCamera(go).WorldToScreenPoint(worldPos), go, out hit);
	}

	private static bool RaycastObject(Ray ray, GameObject go, bool includeChildren, out RaycastHit hit)
	{
		foreach (RaycastHit h in Physics.RaycastAll(ray))
		{
			Transform t = h.collider.transform;
			while (t != null)
			{
				if (t == go.transform)
				{
					hit = h;
					return true;
				}
				t = includeChildren ? t.parent : null;
			}
		}
		hit = new RaycastHit();
		return false;
	}

	private static Camera QueryCamera(GameObject go)
	{
		return NGUITools.FindInParents<UIRoot>(go.transform) != null ? UICamera.mainCamera : Camera.main;
	}
	#endregion

	#region 文件
	/// <summary>
	/// The app's caches folder (or a sub folder of it), ending in '/'.
	/// </summary>
	public static string GetCachesFolderPath(string sub)
	{
		string path = Application.temporaryCachePath + "/";
		if (!string.IsNullOrEmpty(sub))
		{
			path += sub + "/";
		}
		return path;
	}

	/// <summary>
	/// The text of a file under StreamingAssets, or null (logged) when it is not there.
	/// </summary>
	public static string ReadStreamingAssetsFileAllText(string path)
	{
		string fullPath = Application.streamingAssetsPath + "/" + path;
		if (!File.Exists(fullPath))
		{
			Debug.Log("WJUtils.ReadStreamingAssetsFileAllText: no file " + fullPath);
			return null;
		}
		return File.ReadAllText(fullPath);
	}
	#endregion

	#region 截屏
	/// <summary>
	/// Draws what the camera sees into a new screen-sized texture and keeps it as the last
	/// screenshot.
	/// </summary>
	public static Texture2D CaptureScreen(Camera camera, bool save, int maxSize)
	{
		ReleaseLastScreenshot();
		s_lastScreenshot = RenderCamera(camera);
		return s_lastScreenshot;
	}

	/// <summary>
	/// Shows the watermark, so the UI camera draws it from now on.
	/// </summary>
	public static void AppendWatermarkBegin(GameObject watermark)
	{
		watermark.SetActive(true);
	}

	/// <summary>
	/// Draws the UI camera (the watermark, with the rest of the UI hidden) over the last
	/// screenshot, hides the watermark again and keeps the result as the last screenshot.
	/// </summary>
	public static Texture2D AppendWatermark(GameObject watermark)
	{
		Texture2D over = RenderCamera(UICamera.mainCamera);
		Color[] top = over.GetPixels(0, 0, over.width, over.height);
		Color[] result = s_lastScreenshot.GetPixels(0, 0, s_lastScreenshot.width, s_lastScreenshot.height);
		for (int i = 0; i < result.Length; i++)
		{
			result[i] = Color.Lerp(result[i], top[i], top[i].a);
		}
		over.SetPixels(result);
		over.Apply();
		watermark.SetActive(false);
		ReleaseLastScreenshot();
		s_lastScreenshot = over;
		return over;
	}

	/// <summary>
	/// Writes the last screenshot as a PNG file in the app's folder and returns the file's path,
	/// or "" when there is no screenshot. The flag is passed on by the sharing calls and changes
	/// nothing here.
	/// </summary>
	public static string SaveLastScreenshot(bool flag)
	{
		if (s_lastScreenshot == null)
		{
			return string.Empty;
		}
		s_lastScreenshotPath = Application.persistentDataPath + "/screenshot.png";
		File.WriteAllBytes(s_lastScreenshotPath, s_lastScreenshot.EncodeToPNG());
		return s_lastScreenshotPath;
	}

	public static void ReleaseLastScreenshot()
	{
		if (s_lastScreenshot != null)
		{
			Object.Destroy(s_lastScreenshot);
			s_lastScreenshot = null;
		}
		if (s_lastScreenshotPath != null)
		{
			File.Delete(s_lastScreenshotPath);
			s_lastScreenshotPath = null;
		}
	}

	private static Texture2D RenderCamera(Camera camera)
	{
		RenderTexture target = new RenderTexture(Screen.width, Screen.height, 24, RenderTextureFormat.ARGB32);
		camera.targetTexture = target;
		camera.Render();
		camera.targetTexture = null;
		RenderTexture.active = target;
		Texture2D texture = new Texture2D(Screen.width, Screen.height);
		texture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
		texture.Apply();
		RenderTexture.active = null;
		Object.Destroy(target);
		return texture;
	}
	#endregion

	public static string GetThisAppVerName()
	{
		return "1.0";
	}

	/// <summary>
	/// AppClose quits the app here; any other action is the platform's.
	/// </summary>
	public static void CallAction_Void(int actionId, string param)
	{
		if (actionId == WJActionID.AppClose)
		{
			Application.Quit();
			return;
		}
		NativeAction(actionId, param);
	}
}
