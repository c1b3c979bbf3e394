/*
 * Pans and pinch-zooms the camera this component sits on over a horizontal ground plane. It does
 * this by moving a pivot object (Player) and keeping the camera at a fixed offset from it. Update
 * reads touches: one finger drags or flings the pivot, and two fingers change the offset.
 * LateUpdate then places the camera at the pivot plus that offset. It projects the four screen
 * corners onto the plane and shifts pivot and camera so the view stays inside the movable bounds.
 * After a drag, those bounds shrink from a buffered size back to normal, and the view eases back
 * inside over 0.2 s.
 */
using UnityEngine;

/// <summary>
/// 允許玩家可以減小視窗範圍，移動場景的行為進入檢視
/// 這個類別包含所有移動/縮放/玩家的控制程式
/// </summary>
public class WJMoveZoomScreen : MonoBehaviour
{
    #region
    /// <summary>
    /// Assigned in Awake to the most recently woken instance, and cleared in OnDestroy only if it
    /// still points at this one.
    /// </summary>
    static public WJMoveZoomScreen Current = null;
    #endregion

	/// <summary>
	/// The pivot the camera follows; its position at Awake also fixes the height of the ground
	/// plane used for every screen-to-world projection.
	/// </summary>
	public GameObject Player = null;
	/// <summary>
	/// While a finger is down the movable bounds are grown by this amount, so the view can
	/// overshoot the edge before snapping back on release.
	/// </summary>
	public float MoveAbleBufferDistance = 10;
	public GameObject MoveAbleBottomLeft = null;
	public GameObject MoveAbleTopRight = null;
    /// <summary>
    /// Bounds corners used at maximum zoom; UpdateEdgeBounds blends between these and the normal
    /// corners by camera height.
    /// </summary>
    public GameObject MoveAbleBottomLeftWhenZoomToMaxY = null;
    public GameObject MoveAbleTopRightWhenZoomToMaxY = null;
    public float ZoomMinY = 5;
    public float ZoomMaxY = 30;
    public float ZoomSpeedTouch = 1;
    public float ZoomSpeedMouse = 1;

    private Transform m_cameraTransform = null;
	private Transform m_playerTransform = null;
	/// <summary>
	/// Camera position minus pivot position; re-taken whenever the pivot is jumped to a new point,
	/// so the camera itself does not move at that moment.
	/// </summary>
	private Vector3 m_cameraPlayerOffset;
	private Transform m_moveAbleBottomLeftTransform = null;
    private Transform m_moveAbleTopRightTransform = null;
    private Transform m_moveAbleBottomLeft2Transform = null;
    private Transform m_moveAbleTopRight2Transform = null;
    private Vector3 m_touchBeganScreenPos = Vector3.zero;
	private Vector3 m_touchBeganPlayerPos = Vector3.zero;
    /// <summary>
    /// Horizontal plane through the pivot's starting position; it is never updated after Awake.
    /// </summary>
    private Plane m_playerPlane;
	private bool m_isTouchBegan = false;
    private bool m_isTouchMoving = false;
	private bool m_isMoveEnabled = true;
	private bool m_isZoomEnabled = true;
    /// <summary>
    /// Set on a touch release that did not fling, so the next LateUpdate clamps to the normal
    /// bounds and starts the snap-back tween.
    /// </summary>
    private bool m_runTouchEndedTween = false;
    /// <summary>
    /// True while the 0.2 s snap-back tween runs; LateUpdate then only glues the camera to the
    /// pivot and skips clamping.
    /// </summary>
    private bool m_touchEndedTweenRunning = false;
    private float m_touchBeganTime;
	/// <summary>
	/// Bounds currently enforced: the buffer bounds while a finger drags, the normal bounds
	/// otherwise.
	/// </summary>
	private Bounds m_moveAbleBounds;
    private Bounds m_moveAbleNormalBounds;
    private Bounds m_moveAbleBufferBounds;
    private float m_zoomPrevDis = 0;
    private bool m_isZoomBegan = false;
	/// <summary>
	/// While true, LateUpdate repositions and clamps the camera each frame; drag, zoom and tweens
	/// set it, and their endings clear it.
	/// </summary>
	private bool m_isCameraDirty = false;
	private Transform m_followMeTransform = null;
	private float m_followMeDistancePercent = 0;
	private Vector3 m_screenCenterPos;

    #region

	public bool MoveEnabled
	{
		get{return m_isMoveEnabled;}
		// Changing the flag drops any drag in progress; disabling also stops LateUpdate from
		// moving the camera.
		set
		{
			m_isMoveEnabled = value;
			m_isTouchBegan = false;
            m_isTouchMoving = false;
			if (value == false)
			{
				m_isCameraDirty = false;
			}
		}
	}

	public bool ZoomEnabled
	{
		get{return m_isZoomEnabled;}
		// Disabling also clears the dirty flag so the camera stops being repositioned.
		set
		{
			m_isZoomEnabled = value;
			m_isZoomBegan = false;
			if (value == false)
			{
				m_isCameraDirty = false;
			}
		}
	}

    /// <summary>
    /// Tweens the view so that toPosWorld ends at the screen centre, at speed world units per
    /// second, with the camera clamped by LateUpdate along the way.
    /// </summary>
    public void MoveScreenCenterTo(Vector3 toPosWorld, float speed)
	{
        m_isCameraDirty = true;
        Vector3 screenCenter = new Vector3(Screen.width / 2, Screen.height / 2, 0);
        Vector3 centerWorld = GetScreenHitPlanePos(ref screenCenter);
        toPosWorld.y = m_playerTransform.position.y;
        // Moving the pivot under the screen centre and re-taking the offset leaves the camera
        // still, so the tween starts from the current view.
        m_playerTransform.position = centerWorld;
        m_cameraPlayerOffset = m_cameraTransform.position - centerWorld;
        StopPlayerTween();
        // Duration is distance over speed, never under one second; e.g. distance 20 at speed 40
        // gives 0.5, raised to 1.
        float tweenTime = Vector3.Distance(toPosWorld, centerWorld) / speed;
        if (tweenTime < 1)
        {
            tweenTime = 1;
        }

        Holoville.HOTween.TweenParms tweenParms = new Holoville.HOTween.TweenParms();
        // The completion callback clears the dirty flag, which ends LateUpdate's per-frame
        // following.
        tweenParms.OnComplete(OnMovePlayerEnded);
        tweenParms.Ease(Holoville.HOTween.EaseType.EaseOutSine);
        tweenParms.Prop("position", toPosWorld);
        Holoville.HOTween.HOTween.To(m_playerTransform, tweenTime, tweenParms);
    }

    #endregion

    void Awake()
    {
        Current = this;

        m_screenCenterPos = new Vector3(Screen.width / 2, Screen.height / 2, 0);
        m_cameraTransform = transform;
        m_playerTransform = Player.transform;
        m_moveAbleBottomLeftTransform = MoveAbleBottomLeft.transform;
        m_moveAbleTopRightTransform = MoveAbleTopRight.transform;
        m_moveAbleBottomLeft2Transform = MoveAbleBottomLeftWhenZoomToMaxY.transform;
        m_moveAbleTopRight2Transform = MoveAbleTopRightWhenZoomToMaxY.transform;
        m_cameraPlayerOffset = m_cameraTransform.position - m_playerTransform.position;
        // The plane is taken once here, so later pivot height changes do not move it.
        m_playerPlane = new Plane(Vector3.up, m_playerTransform.position);
        
        // The bounds depend on camera height, so they are computed only after the camera transform
        // is cached.
        UpdateEdgeBounds();
        m_moveAbleBounds = m_moveAbleNormalBounds;
    }

    void OnDestroy()
    {
        if (Current == this)
        {
            Current = null;
        }
    }

	void Update ()
	{
		MoveScreen ();
		ZoomScreen ();

		// Places the follow target on the line from the camera to the ground point under the
		// screen centre; a percent of 0 puts it at the camera and 1 at the ground point.
		if (m_followMeTransform)
		{
            Vector3 planeHitPos = GetScreenHitPlanePos(ref m_screenCenterPos);
            Vector3 cameraPos = m_cameraTransform.position;
            Vector3 cameraPlaneDiff = cameraPos - planeHitPos;
            m_followMeTransform.position = cameraPos - (cameraPlaneDiff * m_followMeDistancePercent);
        }
	}

    void LateUpdate()
    {
        // During the snap-back tween the camera only tracks the pivot; the tween's end value was
        // already clamped.
        if (m_touchEndedTweenRunning)
        {
            m_cameraTransform.position = m_playerTransform.position + m_cameraPlayerOffset;
            return;
        }

        if (m_isCameraDirty == false && m_runTouchEndedTween == false)
        {
            return;
        }

        // Before clamping, the camera must sit at the pivot plus offset, because the corner
        // projections below use the camera's current position.
        m_cameraTransform.position = m_playerTransform.position + m_cameraPlayerOffset;

        // 目前玩家應該在螢幕平面上的位置
        Vector3 playerPos = m_playerTransform.position;

        // 以下這些計算，最重要的目的是預測玩家超出可視範圍了
        Vector3 screenPos = new Vector3(0, Screen.height, 0);
        // Each corner is projected onto the plane and compared with the matching bounds edges,
        // using +z as screen-up. Each corrective shift moves the camera before the next corner is
        // tested.
        Vector3 cameraViewHitPlanePos;
        cameraViewHitPlanePos = GetScreenHitPlanePos(ref screenPos);
        Vector3 moveAbleHitPlanePos = new Vector3(m_moveAbleBounds.min.x, 0, m_moveAbleBounds.max.z);
        bool outsideX = cameraViewHitPlanePos.x < moveAbleHitPlanePos.x;
        bool outsideZ = cameraViewHitPlanePos.z > moveAbleHitPlanePos.z;
        if (outsideX || outsideZ)
        {
            CheckEdge(ref cameraViewHitPlanePos, ref moveAbleHitPlanePos, outsideX, outsideZ);
        }

        screenPos.Set(Screen.width, Screen.height, 0);
        cameraViewHitPlanePos = GetScreenHitPlanePos(ref screenPos);
        moveAbleHitPlanePos.Set(m_moveAbleBounds.max.x, 0, m_moveAbleBounds.max.z);
        outsideX = cameraViewHitPlanePos.x > moveAbleHitPlanePos.x;
        outsideZ = cameraViewHitPlanePos.z > moveAbleHitPlanePos.z;
        if (outsideX || outsideZ)
        {
            CheckEdge(ref cameraViewHitPlanePos, ref moveAbleHitPlanePos, outsideX, outsideZ);
        }

        screenPos.Set(0, 0, 0);
        cameraViewHitPlanePos = GetScreenHitPlanePos(ref screenPos);
        moveAbleHitPlanePos.Set(m_moveAbleBounds.min.x, 0, m_moveAbleBounds.min.z);
        outsideX = cameraViewHitPlanePos.x < moveAbleHitPlanePos.x;
        outsideZ = cameraViewHitPlanePos.z < moveAbleHitPlanePos.z;
        if (outsideX || outsideZ)
        {
            CheckEdge(ref cameraViewHitPlanePos, ref moveAbleHitPlanePos, outsideX, outsideZ);
        }

        screenPos.Set(Screen.width, 0, 0);
        cameraViewHitPlanePos = GetScreenHitPlanePos(ref screenPos);
        moveAbleHitPlanePos.Set(m_moveAbleBounds.max.x, 0, m_moveAbleBounds.min.z);
        outsideX = cameraViewHitPlanePos.x > moveAbleHitPlanePos.x;
        outsideZ = cameraViewHitPlanePos.z < moveAbleHitPlanePos.z;
        if (outsideX || outsideZ)
        {
            CheckEdge(ref cameraViewHitPlanePos, ref moveAbleHitPlanePos, outsideX, outsideZ);
        }
        
        // playerPos is the pivot before clamping and playerPosTween the clamped one; the pivot is
        // put back and then tweened to the clamped spot, so the view slides inside instead of
        // jumping.
        if (m_runTouchEndedTween)
        {
            // playerPos 是隨手畫滑過的位置，因為有 Edge Clamp 的機制，所以如果碰到 clamp 的話，
            // playerPos 可能會有偏差，因此可以正確地回復到 touch end 的點
            Vector3 playerPosTween = m_playerTransform.position;
            m_playerTransform.position = playerPos;
            m_cameraTransform.position = m_playerTransform.position + m_cameraPlayerOffset;
            StopPlayerTween();

            Holoville.HOTween.TweenParms tweenParms = new Holoville.HOTween.TweenParms();
            tweenParms.Prop("position", playerPosTween);
            tweenParms.Ease(Holoville.HOTween.EaseType.EaseOutSine);
            tweenParms.OnComplete(OnPlayerTouchEndedTweenComplete);
            Holoville.HOTween.HOTween.To(m_playerTransform, 0.2f, tweenParms);
            
            m_runTouchEndedTween = false;
            m_touchEndedTweenRunning = true;
        }
    }

    private void OnPlayerTouchEndedTweenComplete()
    {
        m_touchEndedTweenRunning = false;
    }

    void StopPlayerTween()
    {
        Holoville.HOTween.HOTween.Kill(m_playerTransform);
        m_touchEndedTweenRunning = false;
    }

    void UpdateEdgeBounds()
    {
        // Blend factor from camera height; e.g. ZoomMinY 5, ZoomMaxY 30 and camera y 17.5 give
        // 0.5, so each corner sits halfway between its normal and max-zoom marker. Heights outside
        // the range extrapolate past the markers.
        float yPercent = (m_cameraTransform.position.y - ZoomMinY) / (ZoomMaxY - ZoomMinY);
        Vector3 edge1 = m_moveAbleBottomLeftTransform.position;
        Vector3 edge2 = m_moveAbleTopRightTransform.position;
        edge1 = edge1 + ((m_moveAbleBottomLeft2Transform.position - edge1) * yPercent);
        edge2 = edge2 + ((m_moveAbleTopRight2Transform.position - edge2) * yPercent);

        m_moveAbleNormalBounds = new Bounds();
        m_moveAbleNormalBounds.SetMinMax(edge1, edge2);
        m_moveAbleBufferBounds = m_moveAbleNormalBounds;
        // Bounds.Expand grows the size by this amount on each axis, so each side moves out by half
        // of it.
        m_moveAbleBufferBounds.Expand(MoveAbleBufferDistance);
    }

    void CheckEdge(ref Vector3 pos, ref Vector3 edge, bool outsideX, bool outsideZ)
    {
        // Distances of the corner from the bounds centre; an axis is corrected only when this
        // exceeds the half-size, meaning the corner is truly past that edge.
        float posX = Mathf.Abs(pos.x - m_moveAbleBounds.center.x);
        float posZ = Mathf.Abs(pos.z - m_moveAbleBounds.center.z);

        Vector3 diffPlayerPos = Vector3.zero;
        if (outsideX)
        {
            if (posX > m_moveAbleBounds.extents.x)
            {
                // Shift that puts the corner exactly on the edge; e.g. corner x 12 against edge x
                // 10 gives -2.
                diffPlayerPos.x = edge.x - pos.x;
            }
        }

        if (outsideZ)
        {
            if (posZ > m_moveAbleBounds.extents.z)
            {
                diffPlayerPos.z = edge.z - pos.z;
            }
        }

        // Pivot and camera move together, so the offset is unchanged.
        m_playerTransform.position = m_playerTransform.position + diffPlayerPos;
        m_cameraTransform.position = m_playerTransform.position + m_cameraPlayerOffset;
    }

    /// <summary>
    /// 檢查現在螢幕範圍的四個頂點，是否在移動區域之內，如果在就代表現在還不能移動，
    /// 因為移動的話不能顯示移動區域以外的東西，會穿幫
    /// </summary>
    private bool ViewPortInMoveAbleEdge()
    {
        // Fails at the first corner whose ground point lies outside the normal bounds. A fling is
        // only allowed when all four pass.
        Vector3 screenPos = new Vector3(0, Screen.height, 0);
        Vector3 hitPlanePos = GetScreenHitPlanePos(ref screenPos);
        if (m_moveAbleNormalBounds.Contains(hitPlanePos) == false)
        {
            return false;
        }

        screenPos.Set(Screen.width, Screen.height, 0);
        hitPlanePos = GetScreenHitPlanePos(ref screenPos);
        if (m_moveAbleNormalBounds.Contains(hitPlanePos) == false)
        {
            return false;
        }

        screenPos.Set(0, 0, 0);
        hitPlanePos = GetScreenHitPlanePos(ref screenPos);
        if (m_moveAbleNormalBounds.Contains(hitPlanePos) == false)
        {
            return false;
        }


        screenPos.Set(Screen.width, 0, 0);
        hitPlanePos = GetScreenHitPlanePos(ref screenPos);
        if (m_moveAbleNormalBounds.Contains(hitPlanePos) == false)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// 處理移動
    /// </summary>
    private void MoveScreen()
    {
        // Handles only the single-finger case. Any other finger count ends the drag, so dragging
        // and pinch-zoom never run together.
        if (m_isMoveEnabled == false) { return; }

		Vector3 fingerPos;
		bool fingerUp = false;
		bool fingerDown = true;
		if(Input.touchCount == 0)
        {
            m_isTouchBegan = false;
		}
		
		if (Input.touchCount != 1)
		{
			m_isTouchMoving = false;
			return;
		}
		#region 手指的滑動與狀態
        Touch finger = Input.GetTouch(0);
        fingerPos = finger.position;
        fingerDown = finger.phase == TouchPhase.Began;
        fingerUp = finger.phase == TouchPhase.Ended || finger.phase == TouchPhase.Canceled;
		#endregion

        if (!m_isTouchBegan && fingerDown)
        {
            // 按下的方式開始要移動地圖了，但如果目前有選到某個 UI 的話應該是要操作該 UI，不能移動地圖
            if (UICamera.mainCamera)
            {
                // Casts from the UI camera; if any collider is hit, the touch belongs to the UI
                // and no drag starts.
                Ray ray = UICamera.mainCamera.ScreenPointToRay(fingerPos);
                RaycastHit hit;
                if (Physics.Raycast(ray, out hit))
                {
                    return;
                }
            }

            // 計算出開始時的螢幕平面座標點對應到遊戲平面的座標
			m_playerTransform.position = GetScreenHitPlanePos(ref fingerPos);
			// The pivot has just been jumped under the finger; re-taking the offset keeps the
			// camera where it was.
			m_cameraPlayerOffset = m_cameraTransform.position - m_playerTransform.position;
            m_touchBeganScreenPos = fingerPos;
			m_touchBeganPlayerPos = m_playerTransform.position;
            m_touchBeganTime = Time.realtimeSinceStartup;
			// Use the buffered bounds so the drag can overshoot the normal edge.
			m_moveAbleBounds = m_moveAbleBufferBounds;
            StopPlayerTween();
            m_isTouchBegan = true;
			m_isTouchMoving = true;
		}
		
        if (m_isTouchMoving && fingerUp == true)
        {
            // 離開螢幕了，計算是否要畫滑動畫
            float timeDiff = Time.realtimeSinceStartup - m_touchBeganTime;
            float screenDistance = WJUtils.Pixel2Dp(Vector2.Distance(fingerPos, m_touchBeganScreenPos));
            // A fling needs a release within 0.3 s, more than 30 dp of travel, and a view already
            // fully inside the normal bounds.
            if (timeDiff < 0.3f && screenDistance > 30 && ViewPortInMoveAbleEdge())
            {
                // 計算離開的方向以及速度來畫滑動畫
                Vector3 fingerWorldOld = GetScreenHitPlanePos(ref m_touchBeganScreenPos);
                Vector3 fingerWorldNew = GetScreenHitPlanePos(ref fingerPos);
                float fingerWorldDistance = Vector3.Distance(fingerWorldNew, fingerWorldOld);
                float moveSpeed = fingerWorldDistance / (timeDiff);

                // Projects three times the finger's world travel, opposite its direction; e.g.
                // pivot start 0 and finger travel +2 on x give a target of -6.
                Vector3 newPos = m_touchBeganPlayerPos - ((fingerWorldNew - fingerWorldOld) * 3);
                // Time is remaining distance over finger speed times 1.6; e.g. travel 2 in 0.2 s
                // gives speed 10, and 4 units left gives 0.64 s.
                float tweenTime = Vector3.Distance(newPos, m_playerTransform.position) / moveSpeed * 1.6f;
                
                // 沒忘瞭的話，玩家人物其實是移動中
                Holoville.HOTween.TweenParms tweenParms = new Holoville.HOTween.TweenParms();
                tweenParms.OnComplete(OnMovePlayerEnded);
                tweenParms.Ease(Holoville.HOTween.EaseType.EaseOutSine);
                tweenParms.Prop("position", newPos);
                Holoville.HOTween.HOTween.To(m_playerTransform, tweenTime, tweenParms);
            }
            else
            {
				// No fling: stop free following and ask LateUpdate to clamp to the normal bounds
				// and ease back.
				m_isCameraDirty = false;
                m_runTouchEndedTween = true;
                m_touchEndedTweenRunning = false;
            }
			m_isTouchBegan = false;
			m_isTouchMoving = false;
            // Back to the normal bounds for any clamping from here on.
            m_moveAbleBounds = m_moveAbleNormalBounds;
        }
		
		if (m_isTouchMoving)
        {
            // 掠過超過 3dp 就當做碰到 3dp 的範圍
            if (m_isCameraDirty || WJUtils.Pixel2Dp((fingerPos - m_touchBeganScreenPos).magnitude) > 3)
            {
                // Once the 3 dp threshold is passed the drag stays active; the pivot moves
                // opposite the finger's world travel, so the ground appears to follow the finger.
                m_isCameraDirty = true;
                Vector3 fingerWorldOld = GetScreenHitPlanePos(ref m_touchBeganScreenPos);
                Vector3 fingerWorldNew = GetScreenHitPlanePos(ref fingerPos);
                m_playerTransform.position = m_touchBeganPlayerPos - (fingerWorldNew - fingerWorldOld);
			}
		}

	}

    /// <summary>
    /// Casts through this camera onto the fixed plane; if the ray misses the plane it returns the
    /// world origin.
    /// </summary>
    Vector3 GetScreenHitPlanePos(ref Vector3 screenPos)
    {
        Ray ray = camera.ScreenPointToRay(screenPos);
        float result;
        if (m_playerPlane.Raycast(ray, out result))
        {
            return ray.GetPoint(result);
        }
        return Vector3.zero;
    }

    void OnMovePlayerEnded()
    {
        m_isCameraDirty = false;
    }

    /// <summary>
    /// 主要是處理 Zoom In / Zoom Out 鏡頭和人物距離變化(比例固定)
    /// </summary>
	void ZoomScreen()
	{
		if (m_isZoomEnabled == false) { return; }

		// Leaving the two-finger state ends the zoom and stops LateUpdate from following.
		if(Input.touchCount != 2)
		{
			if (m_isZoomBegan)
			{
				m_isZoomBegan = false;
				m_isCameraDirty = false;
			}
			return;
		}

        // When the second finger lands, the pivot jumps to the ground point under the midpoint of
        // the two fingers, so zooming closes in on that spot.
        if (Input.GetTouch(1).phase == TouchPhase.Began)
        {
            // Kill 掉人物移動中的小畫動畫
            StopPlayerTween();

            Vector2 touch0Pos = Input.GetTouch(0).position;
            Vector2 touch1Pos = Input.GetTouch(1).position;
            m_zoomPrevDis = Vector2.Distance(touch0Pos, touch1Pos);

            // 縮放時會 Play 在這兩點的中間，所以算出中間點放到遊戲世界座標
            Vector3 screenPos = touch0Pos + ((touch1Pos - touch0Pos) * 0.5f);
            m_playerTransform.position = GetScreenHitPlanePos(ref screenPos);
            m_cameraPlayerOffset = m_cameraTransform.position - m_playerTransform.position;
            m_isZoomBegan = true;
            m_isCameraDirty = true;
        }
        else
        {
            float curDis = Vector2.Distance(Input.GetTouch(0).position, Input.GetTouch(1).position);
            float zoomAmountPixle = (curDis - m_zoomPrevDis);
            // Pinch distance change in dp, scaled by 0.1 and ZoomSpeedTouch; spreading the fingers
            // gives a positive amount, which lowers the camera.
            float zoomAmountDP = WJUtils.Pixel2Dp(zoomAmountPixle) * 0.1f * ZoomSpeedTouch;
            m_zoomPrevDis = curDis;

            float newOffsetY = m_cameraPlayerOffset.y - zoomAmountDP;
            float oldY = m_playerTransform.position.y;
            float newY = oldY + newOffsetY;
            
            // The camera's target height, pivot y plus offset y, is held within ZoomMinY to
            // ZoomMaxY.
            if (newY < ZoomMinY)
            {
                newOffsetY = ZoomMinY - oldY;
            }
            else if (newY > ZoomMaxY)
            {
                newOffsetY = ZoomMaxY - oldY;
            }

            // Scaling x and z by the same ratio as y keeps the camera on its line to the pivot;
            // e.g. offset (0, 20, -20) with new y 10 becomes (0, 10, -10).
            float offsetRatio = newOffsetY / m_cameraPlayerOffset.y;
            m_cameraPlayerOffset.y = newOffsetY;
            m_cameraPlayerOffset.z = m_cameraPlayerOffset.z * offsetRatio;
            m_cameraPlayerOffset.x = m_cameraPlayerOffset.x * offsetRatio;
            UpdateEdgeBounds();
        }
	}

    /// <summary>
    /// 螢幕觀察點跟隨 trans。
    /// </summary>
    /// <param name="distancePercent">距離比例，0.1 代表距離 trans 移動量的 10%</param>
	public void FollowMe(Transform trans, float distancePercent)
	{
		// Stores the target and ratio used each frame in Update; passing a destroyed or null
		// transform turns following off.
		m_followMeTransform = trans;
		m_followMeDistancePercent = distancePercent;
    }

    public void SetCameraPosition(Vector3 pos)
    {
        m_cameraTransform.position = pos;
        // Bounds depend on camera height, so they are recomputed after a direct move.
        UpdateEdgeBounds();
    }

    public void RefreshEdgeBounds()
    {
        UpdateEdgeBounds();
    }
}
