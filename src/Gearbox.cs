/*
 * Runs a rotary gear selector. Dragging the rocker turns RotatePoint around its on-screen centre,
 * held between StartAngle and EndAngle, and the angle is rounded to a gear index. Tapping a GearN
 * child jumps straight to that gear. CurrentGears is the shared state: drags and taps raise
 * OnGearChange when it changes, and a drag's end or a gear-changing tap raises OnGearChangeOver.
 * MoveRocker tweens the rotation to match CurrentGears. While the gear is 0, an outline tween
 * flashes on a six-second cycle.
 */
using UnityEngine;
using Holoville.HOTween;
using priratix;

public class Gearbox : MonoBehaviour
{
    public float StartAngle = 0f;

    public GameObject Rocker = null;
    public GameObject RotatePoint = null;

    public TweenAlpha OutSizeTween = null;

    public DragObject TurnButton = null;

    /// <summary>
    /// 档位连续切换之间的角度差
    /// </summary>
    public float GearAngleSpace = 6;
    /// <summary>
    /// 档位挡数
    /// </summary>
    public int GearCount = 3;

    /// <summary>
    /// Overwritten in Start as StartAngle - GearCount * GearAngleSpace, so with the defaults it
    /// becomes 0 - 3 * 6 = -18, the lower clamp for dragging.
    /// </summary>
    public float EndAngle = -18f;

    /// <summary>
    /// 记录当前档位
    /// </summary>
    public int CurrentGears { get; set; }

    /// <summary>
    /// 记录上一次触摸齿轮栏位置
    /// </summary>
    protected Vector3 mLastTouchPos = Vector2.zero;

    /// <summary>
    /// 记录移动档位的过程中所经过的无效角度
    /// </summary>
    protected float mInvalidRotate = 0f;

    public delegate void EventGearChange(Gearbox gearbox);
    public delegate void EventClick();

    public event EventGearChange OnGearChange = null;
    public event EventGearChange OnGearChangeOver = null;
    public event EventClick OnClickTurn = null;

    void Awake()
    {
        Show();
    }

    // Use this for initialization
    void Start()
    {
        // Must be set before any drag, because OnRockerMoving clamps against it.
        EndAngle = StartAngle - GearCount * GearAngleSpace;
        CurrentGears = 0;

        // The rocker's DragObject only feeds the three handlers below; the rotation itself is
        // applied in OnRockerMoving.
        var box = Rocker.AddComponent<DragObject>();
        box.NoTouchEffect = true;
        box.CanDragMove = false;

        box.OnTouchEnd += OnTouchRockerEnd;
        box.OnTouchBegin += OnTouchRockerBegin;
        box.OnMoving += OnRockerMoving;

        box.TouchIncreaseZorder = 0;

        // 3.1 找到每个档位的气附加上TAG，和档位的事件操作
        for (int i = 0; i <= GearCount; ++i)
        {
            // The loop is inclusive, so children Gear0 through GearCount must all exist (four of
            // them with GearCount 3). Each one gets its index stored as a tag, which OnTouchGear
            // reads back.
            GameObject go = WJUtils.FindGameObjectByNameInAllChildren(this.gameObject, "Gear" + i);
            go.AddComponent<MonoTag>().Tags["Gear"] = (DataValue)i;

            box = go.AddComponent<DragObject>();

            box.NoTouchEffect = true;
            box.CanDragMove = false;

            box.OnTouchBegin += OnTouchGear;
        }

        // Starts the self-rescheduling flash cycle.
        FlashOutsize();

        TurnButton.OnClick += OnClickTurnButton;
    }

    protected void FlashOutsize()
    {
        // Only gear 0 flashes, but the method reschedules itself every 6 seconds regardless, so
        // the check repeats for the component's whole lifetime.
        if (CurrentGears == 0)
        {
            OutSizeTween.style = UITweener.Style.Loop;
            OutSizeTween.Play(true);
        }
        
        Invoke("FlashOutsize", 6);
    }

    protected void StopFlash()
    {
        // Runs on any touch. Switching to Once lets the current loop finish, and restarting the
        // timer means flashing can only resume after 6 seconds without touches.
        OutSizeTween.style = UITweener.Style.Once;
        CancelInvoke("FlashOutsize");
        Invoke("FlashOutsize", 6);
    }

    public void Show()
    {
        transform.localPosition = Vector3.zero;
    }

    /// <summary>
    /// Sets the gear from code without raising OnGearChange or OnGearChangeOver, so a caller that
    /// needs the car to follow must update the car itself.
    /// </summary>
    public void SetGears(int gears)
    {
        // 设置档位
        CurrentGears = gears;

        // 拖动齿轮的时候，如果上下位置有气了，齿轮从一个档位所在的气跨越到另一个档位所在的气时
        // 系统会调用两个气的DragOut， DragOver, DragDrop事件，导致设置档位失败
        // 因此需要移除当前拖动事件，以保证设置档位的正确性.此时滚动条会绑定事件，这是因为用户此时触摸到了该气，所以NGUI会绑定事件

        {
            DragObject dragger = Rocker.GetComponent<DragObject>();

            if (dragger != null)
            {
                dragger.RemoveEventFocus();
            }
        }

        MoveRocker();
    }

    protected void MoveRocker()
    {
        // The target is measured from zero, e.g. gear 2 with 6-degree spacing tweens to -12
        // degrees. Killing first stops an earlier tween from fighting the new one.
        Quaternion rotate = Quaternion.Euler(0, 0, -CurrentGears * GearAngleSpace);

        HOTween.Kill(RotatePoint.transform);
        HOTween.To(RotatePoint.transform, 0.3f, "localRotation", rotate);
    }

    protected bool OnClickTurnButton(DragObject sender)
    {
        if (OnClickTurn != null)
        {
            OnClickTurn();
        }

        return false;
    }

    protected bool OnTouchRockerBegin(DragObject sender)
    {
        StopFlash();
        // Sets the reference point for the angle between successive touch vectors, and discards
        // any overshoot left from an earlier drag.
        mLastTouchPos = UICamera.currentTouch.pos;
        mInvalidRotate = 0f;
        // 停止旋转动画
        HOTween.Kill(RotatePoint.transform);
        return false;
    }

    protected bool OnRockerMoving(DragObject sender, Vector2 delta)
    {
        // 以齿轮中心为圆点建立向量
        Vector3 centerPos = UICamera.mainCamera.WorldToScreenPoint(RotatePoint.transform.position);
        centerPos.z = 0;
        // Both vectors run from the pivot's screen position to the previous and the current touch.
        // Normalizing them makes their dot product the cosine of the swept angle.
        Vector3 rocker1 = mLastTouchPos - centerPos;
        Vector3 rocker2 = UICamera.currentTouch.pos;
        rocker2 -= centerPos;


        rocker1.Normalize();
        rocker2.Normalize();

        // 它们的叉乘会得到一个垂直于这两个平面的向量法向量
        Vector3 cross = Vector3.Cross(rocker1, rocker2).normalized;

        float rotate;

        // 判断两个向量是否重合，如果重合则返回
        float theta = Vector3.Dot(rocker1, rocker2);
        // Acos is undefined above 1, and a zero angle needs no update; mLastTouchPos is left
        // unchanged in that case.
        if (theta >= 1) return false;

        // Acos only yields 0 to 180 degrees, so the sign comes from the cross product's z:
        // positive z is a counter-clockwise turn in screen coordinates.
        rotate = Mathf.Acos(theta) * 180 / 3.1415926f;

        // 判断旋转向量方向
        rotate = cross.z > 0 ? rotate : -rotate;
        
        Quaternion rotatePointRotate = RotatePoint.transform.localRotation;
        float z = rotatePointRotate.eulerAngles.z;

        // eulerAngles.z is reported in 0..360. Mapping values above 180 to negative ones makes
        // them comparable with StartAngle and EndAngle, e.g. 342 becomes -18.
        z = z > 180 ? z - 360 : z;

        // 从一个顶点继续往另一个顶点旋转容易导弹抖动,因此必须等到回归到顶点时才能继续旋转
        if (mInvalidRotate > 0)
        {
            // Mirror case for overshoot past StartAngle: rotation resumes only once the
            // accumulated motion back toward the range exceeds the overshoot.
            mInvalidRotate += rotate;

            if (mInvalidRotate < 0)
            {
                rotate = mInvalidRotate;
                z += rotate;
                mInvalidRotate = 0;
            }
        }
        else if (mInvalidRotate < 0)
        {
            // Overshoot must be unwound first. With -5 stored after dragging 5 degrees past
            // EndAngle, a +3 move leaves -2 and applies no rotation; a further +4 crosses zero, so
            // only the surplus 2 degrees is applied.
            mInvalidRotate += rotate;

            if (mInvalidRotate > 0)
            {
                rotate = mInvalidRotate;
                z += rotate;
                mInvalidRotate = 0;
            }
        }
        else  // 无效角度为0时判断
        {
            // 执行旋转
            z += rotate;
        }



        // Clamps to the gear range and stores whatever lies beyond it as overshoot, e.g. z of -23
        // against -18 adds -5.
        if (z < EndAngle)
        {
            mInvalidRotate += z - EndAngle;
            z = EndAngle;
        }
        else if (z > StartAngle)
        {
            mInvalidRotate += z - StartAngle;
            z = StartAngle;
        }

        rotatePointRotate.eulerAngles = new Vector3(0f, 0f, z);
        RotatePoint.transform.localRotation = rotatePointRotate;


        {    // 2.2 计算档位
            mLastTouchPos = UICamera.currentTouch.pos;
            // Rounds |z| to the nearest multiple of the spacing: z of -10 with spacing 6 gives
            // (int)13 / 6 = 2, and z of -8 gives 11 / 6 = 1. The int cast on the spacing drops any
            // fraction.
            int gear = (int)(Mathf.Abs(z) + Mathf.Abs(GearAngleSpace / 2f)) / (int)(Mathf.Abs(GearAngleSpace));

            if (gear != CurrentGears)
            {
                CurrentGears = gear;
                // The sound is not restarted while it is still playing.
                if (!Common.IsPlaySoundEffect("Common:014"))
                {
                    Common.PlaySoundEffect("Common:014");
                }

                if (OnGearChange != null)
                {
                    OnGearChange(this);
                }
            }
        }

        return true;
    }

    protected bool OnTouchRockerEnd(DragObject sender)
    {
        // Snaps the rocker from its free drag angle to the exact angle of the gear it rounded to,
        // then reports the final gear.
        MoveRocker();

        if (OnGearChangeOver != null)
        {
            OnGearChangeOver(this);
        }

        return false;
    }

    protected bool OnTouchGear(DragObject sender)
    {
        StopFlash();
        // Reads the index tagged in Start; tapping the current gear does nothing.
        int gear = (int)sender.gameObject.GetComponent<MonoTag>().Tags["Gear"];

        if (gear != CurrentGears)
        {
            CurrentGears = gear;

            // Unlike dragging, a tap always restarts the sound, and it fires both events because
            // the change is already complete.
            Common.StopSoundEffect("Common:014");
            Common.PlaySoundEffect("Common:014");

            if (OnGearChange != null)
            {
                OnGearChange(this);
            }

            if (OnGearChangeOver != null)
            {
                OnGearChangeOver(this);
            }

            MoveRocker();
        }

        return false;
    }
}
