/*
 * Drives an in-game radar panel. Every 0.6 s RefreshRadar scrolls and rotates a map texture around
 * the car. It places the mission marker, or an edge arrow when the mission is out of range, and
 * positions car and mission icons on a world map. Tapping toggles between radar and world map by
 * flipping Content a half-turn at a time.
 */
using UnityEngine;
using Holoville.HOTween;



public class Radar : MonoBehaviour
{
	public float MapRealWidth = 1206; //世界地图上，单位坐标之间的换算值
	public float MapRealHeight = 1206;
	
	public float MaxRadarRadius = 80; //雷达能探测到目标的最大范围（用于替代视野之外的目标指示器）
	
	public UITexture MapBackground; //雷达地图所使用的贴图，其贴图纹理将作为车子周围的地图显示在雷达中
	public UISprite MissionPos; //目标位置的显示
	public UIButton GiveUpButton;
	public UIButton PackUpButton; //折叠雷达
	
	public UIWidget Content;
	public UIWidget MissionTip; //目标位置脱离雷达范围之后，显示于正确方向的脱离范围的提示箭头
	public UISprite WorldMissionIcon; //世界地图中，目标位置的显示
	public UISprite WorldCarIcon; //世界地图中，玩家位置的显示
	public UITexture WorldMap;
	[HideInInspector]
	public PlayerCar Car;
	[HideInInspector]
	public Mission CurMission; //所显示的雷达与地图所针对的目标
	
	protected float mUvWidth = 1;
	protected float mUvHeight = 1;
	
	protected bool mIsWorldShowed = false;
	protected bool mRotating = false;
	
	void Awake()
	{
		Show();
	}
	// Use this for initialization
	void Start()
	{
		if (Common.IsAdsReallyVisible())
		{
            // When ads are visible, the anchor's pixel offset moves down by the ad's height.
            GetComponent<UIAnchor>().pixelOffset.y = -Common.GetAdsRealSize().y;
		}
		
		// Fraction of the texture shown by the widget. For example, a 256-wide widget on a 1024
		// texture gives 0.25.
		mUvWidth = (float)MapBackground.width / (float)MapBackground.mainTexture.width;
		mUvHeight = (float)MapBackground.height / (float)MapBackground.mainTexture.height;
		
		DragObject maskHandle = WorldMap.gameObject.AddComponent<DragObject>();
		maskHandle.NoTouchEffect = true;
		maskHandle.CanDragMove = false;
		maskHandle.TouchIncreaseZorder = 0;
		maskHandle.OnTouchBegin += OnTouchMaskBegin;
	}
	
	/// <summary>
	/// RefreshRadar reads Car and CurMission, and they are assigned here right after the prefab is
	/// added.
	/// </summary>
	public static void Show(Mission mission, PlayerCar car)
	{
		GameObject obj = GameObject.Find("UI Root");
		obj = NGUITools.AddChild(obj, Resources.Load("UI/Main/Prefabs/Radar") as GameObject);
		obj.GetComponent<Radar>().Car = car;
		obj.GetComponent<Radar>().CurMission = mission;
		obj.name = "Radar";
	}
	/// <summary>
	/// Slides Content in from x = 320 and starts the repeating refresh.
	/// </summary>
	public void Show()
	{
		Content.transform.localPosition = new Vector3(320, 0, 0);
		InvokeRepeating("RefreshRadar", 0, 0.6f);
		
		TweenParms parms = new TweenParms();
		parms.Prop("localPosition", Vector3.zero);
		parms.Ease(EaseType.EaseInOutBack);
		HOTween.To(Content.transform, 0.6f, parms);
	}
	
	protected void RefreshRadar() //雷达与地图的主逻辑
	{
		Vector3 pos; //用于存储计算中的坐标
		
		// 首先在地图显示上，先计算一个比例，该比例用于核算目标与玩家在游戏世界中的位置差，所对应的地图上的坐标差
		//  坐标差 = 世界坐标差 * (地图实际大小 / 地图参考大小)
		// 地图实际大小由载入贴图的实际大小得到，其值以像素为单位
		// 地图参考大小为现实世界中已知的地图大小，以现实世界的长度单位为计算单位
		// 由于地图中的显示以现实世界的长度单位为计算单位，因此将其当做像素计算而暂存于地图纹理实际偏移之中(UVRect)，最后在贴图实际显示的时候将计算出来的坐标差转换为NGUI计算精度所对应的点距为像素，并以该值设置显示位置。
		
		// 对贴图进行转换，使之显示的位置与雷达的车头指向的计算方法（Vaild in 4.1.1）：
		pos.x = Car.transform.position.x / MapRealWidth - mUvWidth / 2; //把以现实世界长度单位为计算单位的坐标差，转换为UV坐标所对应的值（即贴图中的位置比例，值位于0-1之间）,减去 宽度除以二，是为了确定UV的中心点为位置中心（默认UV的中心点为顶点位置）
		// Example: car at x = 603 with MapRealWidth 1206 and mUvWidth 0.25 gives 0.5 - 0.125 =
		// 0.375, so the car sits at the middle of the visible window.
		pos.y = Car.transform.position.z / MapRealHeight - mUvHeight / 2;
		pos.z = 0;
		
		HOTween.Kill(MapBackground);
		HOTween.To(MapBackground, 0.3f, "uvRect", new Rect(pos.x, pos.y, mUvWidth, mUvHeight));
		HOTween.To(MapBackground.transform, 0.3f, "localRotation", Quaternion.Euler(0,0,Car.transform.rotation.eulerAngles.y));
		
		// Example: a 1024-wide texture and a mission 120 units away on x give about 101.9 pixels.
		float ratio = MapBackground.mainTexture.width / MapRealWidth; //用贴图实际宽度除以贴图参考宽度计算出转换比例
		pos.x = CurMission.transform.position.x - Car.transform.position.x; //计算目标位置与雷达中心相对于地图的位置差
		pos.x *= ratio; //对所计算出来的位置差应用效果，以转换其实际尺寸
		ratio = MapBackground.mainTexture.height / MapRealHeight;
		pos.y = CurMission.transform.position.z - Car.transform.position.z;
		pos.y *= ratio;
		
		HOTween.Kill(MissionPos.transform);
		HOTween.To(MissionPos.transform, 0.3f, "localPosition", pos);
		// World rotation is reset so the marker stays upright even though the map rotates.
		HOTween.To(MissionPos.transform, 0.3f, "rotation", Quaternion.identity);
		
		HOTween.Kill(MissionTip);
		// With a magnitude above MaxRadarRadius, e.g. 101.9 > 80, the arrow is shown at radius 80
		// in the mission's direction instead.
		if (pos.magnitude <= MaxRadarRadius)
		{
			HOTween.To(MissionTip, 0.3f, "alpha", 0);
		}
		else
		{
			HOTween.To(MissionTip, 0.3f, "alpha", 1);
			HOTween.To(MissionTip.transform, 0.3f, "localPosition", pos.normalized * MaxRadarRadius);
			float angle = WJUtils.CalcIncludedAngle(new Vector2(1, 0), pos);
			HOTween.To(MissionTip.transform, 0.3f, "localRotation", Quaternion.Euler(0, 0, angle + 90));
		}
		
		
		
		//世界地图
		Vector3 offset = new Vector3(WorldMap.width / 2, WorldMap.height / 2, 0);
		
		float x, y;
		x = Car.transform.position.x / MapRealWidth;
		y = Car.transform.position.z / MapRealHeight;
		// Normalised position times map size, minus half the size. So 0.5 lands at the local
		// origin.
		WorldCarIcon.transform.localPosition = new Vector3(x * WorldMap.width, y * WorldMap.height, 0)
			- offset;
		
		x = CurMission.transform.position.x / MapRealWidth;
		y = CurMission.transform.position.z / MapRealHeight;
		WorldMissionIcon.transform.localPosition = new Vector3(x * WorldMap.width, y * WorldMap.height, 0)
			- offset;
	}
	/// <summary>
	/// Stops the refresh and slides Content back to x = 320, destroying the radar afterwards when
	/// autodestroy is set.
	/// </summary>
	public void Hide(bool autodestroy=true)
	{
		CancelInvoke("RefreshRadar");
		
		TweenParms parms = new TweenParms();
		parms.Prop("localPosition", new Vector3(320, 0, 0));
		parms.OnComplete(delegate() {
			if (autodestroy) Destroy(gameObject);
		});
		parms.Ease(EaseType.Linear);
		HOTween.To(Content.transform, 0.15f, parms);
	}
	
	public void OnClickGiveup()
	{
		GiveupPanel.Show(this);
	}
	
	public void OnClickShowWorldMap()
	{
		// mRotating blocks new flips until the current one finishes.
		if (mRotating) return;
		if (!mIsWorldShowed)
		{
			Common.PlaySoundEffect("Common:016");
			RotateContent(-180);
		}
		mIsWorldShowed = true;
	}
	protected bool OnTouchMaskBegin(DragObject sender)
	{
		// Focus is released straight away so the mask does not keep the touch.
		sender.RemoveEventFocus();
		if (mRotating) return false;
		
		if (mIsWorldShowed)
		{
			RotateContent(-180);
			Common.PlaySoundEffect("Common:016");
		}
		mIsWorldShowed = false;
		
		return false;
	}
	
	/// <summary>
	/// The rotation is relative, so two -180 flips make a full turn and bring the radar face back.
	/// </summary>
	protected void RotateContent(float angle)
	{
		HOTween.Kill(Content);
		mRotating = true;
		TweenParms parms = new TweenParms();
		parms.Prop("localRotation", new Vector3(0, 0, angle), true);
		parms.Ease(EaseType.EaseInOutBack);
		parms.OnComplete(delegate() { mRotating = false; });
		HOTween.To(Content.transform, 0.6f, parms);
	}
}
