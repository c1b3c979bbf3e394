/*
 * Drives a four-wheel Unity car on WheelColliders. Start finds the wheel meshes, colliders,
 * cockpit controls and audio by child name, and Update then reapplies the inspector tuning each
 * frame and runs throttle, drag, steering and body-turn logic in that order, unless the car is
 * paused or in a forced spin. Steering is automatic: two rays run from a center anchor toward
 * front-left and front-right probe points, and each returns a 0–1 nearness that turns the front
 * wheels away from obstacles, blended with the player's steering-wheel input held in CurrentTurn.
 * Collision callbacks count body contacts and start a fixed-rate turn in place that lasts until
 * both rays clear. First- and third-person modes switch the audio low-pass filters and the touch
 * handlers on the horn, wiper, hazard button and steering wheel, while Spurt, Pause, Resume and
 * ForceTurn only change state flags that Update reads.
 */
using UnityEngine;
using System;
using Holoville.HOTween;

public class PlayerCar : MonoBehaviour
{
    #region 公开属性

    //轮子的前向摩擦力曲线的极值点横坐标
    public float ForwardExtremumSlip = 1f;
    //轮子的前向摩擦力曲线的极值点纵坐标
    public float ForwardExtremumValue = 20000f;
    //轮子的前向摩擦力曲线的渐近点横坐标
    public float ForwardAsymptoteSlip = 2f;
    //轮子的前向摩擦力曲线的渐近点纵坐标
    public float ForwardAsymptoteValue = 10000f;
    //轮子的前向摩擦力曲线的刚度
    public float ForwardStiffness = 1f;
    //轮子的侧向摩擦力曲线的极值点横坐标
    public float SidewaysExtremumSlip = 1f;
    //轮子的侧向摩擦力曲线的极值点纵坐标
    public float SidewaysExtremumValue = 20000f;
    //轮子的侧向摩擦力曲线的渐近点横坐标
    public float SidewaysAsymptoteSlip = 2f;
    //轮子的侧向摩擦力曲线的渐近点纵坐标
    public float SidewaysAsymptoteValue = 10000f;
    /// <summary>
    /// Stiffness multiplier for the sideways friction curve, copied into all four colliders by
    /// RefreshWheelFrictionCurves each frame.
    /// </summary>
    public float SidewaysStiffness = 1f;
    //轮子的半径
    public float WheelRadius = 0.5f;
    //轮子的最大悬浮距离
    public float SpringLength = 0.1f;
    //阻尼系数
    public float DamperForce = 50f;
    //前轮悬浮弹力系数
    public float SpringForceFront = 8500f;
    //后轮悬浮弹力系数
    public float SpringForceRear = 5500f;
    //刚体重心偏移值
    public Vector3 CenterOfMass = Vector3.zero;

    //自动驾驶射线长度（同时决定侦测球体半径）
    public float AutoDriveMonitorLenth = 1f;
    //自动驾驶射线长：射线高比值
    public float AutoDriveMonitorAspect = 1.2f;
    //自动驾驶射线高度，一般在底盘中间
    public float AutoDriveMonitorHeight = 0.1f;

    //刹车力度基准值(推荐20000，不可为0)
    public float BrakeTorque = 20000f;
    //电机转力基准值（推荐2000）
    public float MotorTorque = 2000f;
    //音阶分割(推荐35~60)
    public float RpmSection = 60f;
    //最大骑车时的漂移值
    public float MaxDriveSteer = 30f;
    //自动驾驶时的转向系数
    public float AutoSteer = 90f;
    //碰撞时转头的速度
    public float HitTurnSpeed = 90f;
    //动力衰减系数(推荐5~10)
    public float MotorFading = 10f;
    //方向盘衰减系数(推荐20~30)
    public float SteerFading = 10f;
   
    //当前转向（矫正&强制漂移）
    [Range(-10, 10)]
    public float CurrentTurn;
    //档位
    [Range(0, 8)]
    public int Gears;
    //相机位置
    public GameObject CameraPos;
    #endregion

    #region 受保护属性
    //车轮名称
    private const string mFLWheelName = "FrontLeftWheel";
    /// <summary>
    /// These names must match the car model's child object names exactly as written, including
    /// case, because BindWheelAndWheelCollider searches all children by name.
    /// </summary>
    private const string mFRWheelName = "FrontRightWheel";
    private const string mRLWheelName = "BackLeftWheel";
    private const string mRRWheelName = "BackRightWheel";
    private const string mFLWheelColliderName = "FrontLeftWheelCollider";
    private const string mFRWheelColliderName = "FrontRightWheelCollider";
    private const string mRLWheelColliderName = "BackleftWheelCollider";
    private const string mRRWheelColliderName = "BackRightWheelCollider";
    //左右转向灯
    protected GameObject mTurnLightLeft;
    protected GameObject mTurnLightRight;

    //车轮
    protected GameObject mFLWheel;
    protected GameObject mFRWheel;
    protected GameObject mRLWheel;
    protected GameObject mRRWheel;
    //轮子的碰撞体
    protected WheelCollider mFLWheelCollider;
    /// <summary>
    /// Only the rear pair ever receives motor and brake torque, and only the front pair is steered.
    /// </summary>
    protected WheelCollider mFRWheelCollider;
    protected WheelCollider mRLWheelCollider;
    protected WheelCollider mRRWheelCollider;

    //自动驾驶锚点
    protected GameObject mAdcpCenter;
    /// <summary>
    /// Probe end points; their world offsets from mAdcpCenter are stored in mAdcpFLDir and
    /// mAdcpFRDir by RefreshAutoDrivePoint.
    /// </summary>
    protected GameObject mAdcpFL;
    protected GameObject mAdcpFR;

    //喇叭GameObject
    protected GameObject mHorn;
    //雨刷器GameObject
    protected GameObject mWash;
    //危险警报GameObject
    protected GameObject mAlarm;
    //方向盘GameObject
    protected GameObject mSteer;
    //方向盘的操控板
    protected GameObject mHitPanel;
    //动态实体
    protected Entity mEntity;

    //自动驾驶时的动力衰减
    protected float mCurMotorTorque;
    //自动驾驶时的转向衰减
    protected float mRealSteer;
    //理论上的转向衰减值
    protected float mExpectSteer;
    //自动驾驶时的自身碰撞计数
    protected int mBodyColCount;
    //自动驾驶时是否在转身
    protected bool mIsTurning;
    //自动驾驶时转身方向
    protected bool mIsTurnPositive;
    //车辆是否暂停
    protected bool mIsPause;
    //是否在喷烟中
    protected bool mIsSpurt;
    //雨刷是否开启
    protected bool mIsWashOn;
    //危险警报是否开启
    protected bool mIsAlarmOn;

    //喷烟特效
    protected ParticleControl mLeftSmog;
    /// <summary>
    /// Created together with mLeftSmog in Spurt, so OnStopSpurt checks only the left one for null.
    /// </summary>
    protected ParticleControl mRightSmog;

    //强制漂移
    protected bool mIsForceTurning;
    //强制漂移剩余值
    protected float mForceTurningValue;

    //发动机音源
    protected AudioSource mEngineAs;
    //警报音源
    protected AudioSource mAlarmAs;
    //碰撞音源
    protected AudioSource mCollisionAs;

    //自动驾驶锚点位置
    protected Vector3 mAdcpFLDir = Vector3.zero;
    /// <summary>
    /// Each offset has length AutoDriveMonitorLenth and serves as both ray direction and ray length
    /// in CalcAutoDriveRayTest.
    /// </summary>
    protected Vector3 mAdcpFRDir = Vector3.zero;

    //方向盘当前中点
    protected Vector3 mSteerCenter = Vector3.zero;
    //方向盘当前方向向量
    protected Vector3 mLastDir = Vector3.zero;
    #endregion

    /// <summary>
    /// Order matters: the anchors must exist before RefreshAutoDrivePoint moves them, the colliders
    /// must be bound before friction and suspension are written into them, and the controls and
    /// audio sources must exist before SetThirdPersonView disables the controls and sets filter
    /// cutoffs.
    /// </summary>
    void Start()
    {
        GenerateAutoDrivePoint();
        BindWheelAndWheelCollider();
        //绑定轮子摩擦力曲线
        RefreshWheelFrictionCurves();
        //绑定轮子悬浮效果
        RefreshWheelSupension();
        //绑定重心
        RefreshCenterOfMass();
        //绑定自动驾驶锚点
        RefreshAutoDrivePoint();
        BindCameraPos();
        BindControls();
        InitEntity();
        BindTurnLight();
        InitAudio();

        SetThirdPersonView();
    }

    /// <summary>
    /// Runs every frame; the driving branch reads flags set by the collision callbacks and the
    /// public Spurt, Pause and ForceTurn calls.
    /// </summary>
    void Update()
    {
        // Engine audio is updated even while paused, so pitch and volume follow the wheels as they
        // slow under the brake set by Pause.
        PlayEngineAudio();
        if (mIsPause)
        {
            //被暂停 
        }
        else
        {
            // Forced spin: rear drive is cut and braked while the transform yaw turns at 180
            // degrees per second. ForceTurn sets 180, so the spin lasts about one second; at 60
            // fps each frame subtracts 3 and the spin ends after roughly 60 frames, once the
            // remainder drops below zero.
            if (mIsForceTurning)
            {
                //强制漂移
                mRLWheelCollider.motorTorque = 0f;
                mRRWheelCollider.motorTorque = 0f;
                mRLWheelCollider.brakeTorque = BrakeTorque;
                mRRWheelCollider.brakeTorque = BrakeTorque;
                transform.rotation *= Quaternion.Euler(0, Time.deltaTime * 180, 0);
                mForceTurningValue -= Time.deltaTime * 180;
                if (mForceTurningValue < 0)
                {
                    mIsForceTurning = false;
                }
            }
            else
            {
                // Reapplying the inspector values each frame lets tuning changes take effect at
                // runtime, and it recomputes the probe offsets in world space so they follow the
                // car's rotation.
                RefreshWheelFrictionCurves();
                RefreshWheelSupension();
                RefreshCenterOfMass();
                RefreshAutoDrivePoint();

                // RefreshSteer runs before RefreshBodyTurn, so a steering target set during a
                // collision turn is faded in on the next frame.
                AutoMotorTorque();
                StressAnalyze();
                RefreshSteer();
                RefreshBodyTurn();
            }
        }
    }

    //界面卸载时停止所有音频播放（必须，否则未知Bug）
    void OnDestroy()
    {
        // The three sources were created as children in InitAudio and are stopped here when the
        // car is destroyed.
        mCollisionAs.Stop();
        mAlarmAs.Stop();
        mEngineAs.Stop();
    }

    #region Common
    //绑定左右转向灯
    protected void BindTurnLight()
    {
        // The gray transparent shader is given a flash frequency of 15 here; RefreshSteer then
        // switches its _Flash property on and off per side.
        mTurnLightLeft = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "turnLight_L");
        mTurnLightRight = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "turnLight_R");
        WJUtils.SetShader(mTurnLightLeft, Shader.Find("LBShader/Unlit Transparent Gray"));
        WJUtils.SetShader(mTurnLightRight, Shader.Find("LBShader/Unlit Transparent Gray"));
        mTurnLightLeft.renderer.material.SetFloat("_FlashFrequency", 15f);
        mTurnLightRight.renderer.material.SetFloat("_FlashFrequency", 15f);
    }

    //初始化动力实体（为了接收动画事件）
    protected void InitEntity()
    {
        // Added at runtime; OnClickWash plays the wiper animation through it and subscribes to its
        // OnAnimationCompleted event.
        mEntity = gameObject.AddComponent<Entity>();
    }

    //绑定各种操控件
    protected void BindControls()
    {
        // These objects act as touch targets only in first person. DisableCollider and
        // AddDragObjectAndEnableCollider read a BoxCollider from each, so each one needs one.
        mHorn = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "horn");
        mWash = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "but_wash");
        mAlarm = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "but_alar");
        mSteer = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "steering");
        mHitPanel = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "steerhitpanel");
    }
    //绑定摄像机
    protected void BindCameraPos()
    {
        // Falls back to the car root when no CameraPos child exists, so anything reading CameraPos
        // still gets an object.
        CameraPos = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "CameraPos");
        if (CameraPos == null)
        {
            Debug.LogError("Need a Camera!!!!!!!");
            CameraPos = gameObject;
        }
    }
    //绑定车轮型号，隐形碰撞体
    protected void BindWheelAndWheelCollider()
    {
        // Each visual wheel gets a CarWheel component linked to its matching collider and to the
        // car root.
        mFLWheel = WJUtils.FindGameObjectByNameInAllChildren(gameObject, mFLWheelName);
        mFRWheel = WJUtils.FindGameObjectByNameInAllChildren(gameObject, mFRWheelName);
        mRLWheel = WJUtils.FindGameObjectByNameInAllChildren(gameObject, mRLWheelName);
        mRRWheel = WJUtils.FindGameObjectByNameInAllChildren(gameObject, mRRWheelName);

        mFLWheelCollider = WJUtils.FindGameObjectByNameInAllChildren(gameObject, mFLWheelColliderName).GetComponent<WheelCollider>();
        mFRWheelCollider = WJUtils.FindGameObjectByNameInAllChildren(gameObject, mFRWheelColliderName).GetComponent<WheelCollider>();
        mRLWheelCollider = WJUtils.FindGameObjectByNameInAllChildren(gameObject, mRLWheelColliderName).GetComponent<WheelCollider>();
        mRRWheelCollider = WJUtils.FindGameObjectByNameInAllChildren(gameObject, mRRWheelColliderName).GetComponent<WheelCollider>();

        CarWheel carWheel = mFLWheel.AddComponent<CarWheel>();
        carWheel.CarWheelCollider = mFLWheelCollider;
        carWheel.Car = gameObject;

        carWheel = mFRWheel.AddComponent<CarWheel>();
        carWheel.CarWheelCollider = mFRWheelCollider;
        carWheel.Car = gameObject;

        carWheel = mRLWheel.AddComponent<CarWheel>();
        carWheel.CarWheelCollider = mRLWheelCollider;
        carWheel.Car = gameObject;

        carWheel = mRRWheel.AddComponent<CarWheel>();
        carWheel.CarWheelCollider = mRRWheelCollider;
        carWheel.Car = gameObject;
    }

    //绑定声音
    protected void InitAudio()
    {
        // Three separate sources let the engine loop, the collision clip and the alarm play at the
        // same time. Each one is parented to the car and given a low-pass filter whose cutoff is
        // set by the view mode.
        mEngineAs = new GameObject("AS").AddComponent<AudioSource>();
        mCollisionAs = new GameObject("AS").AddComponent<AudioSource>();
        mAlarmAs = new GameObject("AS").AddComponent<AudioSource>();

        WJUtils.AddChild(gameObject, mEngineAs.gameObject);
        WJUtils.AddChild(gameObject, mCollisionAs.gameObject);
        WJUtils.AddChild(gameObject, mAlarmAs.gameObject);

        mEngineAs.clip = Resources.Load("Audio/car/engine") as AudioClip;
        mCollisionAs.clip = Resources.Load("Audio/car/Collision") as AudioClip;
        mAlarmAs.clip = Resources.Load("Audio/car/Alarm") as AudioClip;

        mEngineAs.gameObject.AddComponent<AudioLowPassFilter>();
        mCollisionAs.gameObject.AddComponent<AudioLowPassFilter>();
        mAlarmAs.gameObject.AddComponent<AudioLowPassFilter>();

        // The engine starts at volume zero and loops; PlayEngineAudio raises the volume with wheel
        // rpm every frame.
        mEngineAs.Play();
        mEngineAs.loop = true;
        mEngineAs.volume = 0f;
    }

    //生成自动驾驶锚点
    protected void GenerateAutoDrivePoint()
    {
        // Empty children of the car; only their local and world positions are set, in
        // RefreshAutoDrivePoint.
        mAdcpCenter = new GameObject();
        mAdcpCenter.name = "AdcpCenter";
        mAdcpFL = new GameObject();
        mAdcpFL.name = "AdcpFL";
        mAdcpFR = new GameObject();
        mAdcpFR.name = "AdcpFR";

        mAdcpCenter.transform.parent = gameObject.transform;
        mAdcpFL.transform.parent = gameObject.transform;
        mAdcpFR.transform.parent = gameObject.transform;
    }

    //绑定轮子怕悬浮效果
    protected void RefreshWheelSupension()
    {
        // JointSpring is a struct, so each assignment to suspensionSpring takes a copy. Changing
        // spring to SpringForceRear afterwards leaves the front colliders at SpringForceFront
        // (8500 by default).
        JointSpring spring = new JointSpring();
        spring.damper = DamperForce;
        spring.targetPosition = 0f;

        spring.spring = SpringForceFront;
        mFLWheelCollider.radius = WheelRadius;
        mFLWheelCollider.suspensionDistance = SpringLength;
        mFLWheelCollider.suspensionSpring = spring;
        mFRWheelCollider.radius = WheelRadius;
        mFRWheelCollider.suspensionDistance = SpringLength;
        mFRWheelCollider.suspensionSpring = spring;

        spring.spring = SpringForceRear;
        mRLWheelCollider.radius = WheelRadius;
        mRLWheelCollider.suspensionDistance = SpringLength;
        mRLWheelCollider.suspensionSpring = spring;
        mRRWheelCollider.radius = WheelRadius;
        mRRWheelCollider.suspensionDistance = SpringLength;
        mRRWheelCollider.suspensionSpring = spring;
    }

    //绑定轮子摩擦力
    protected void RefreshWheelFrictionCurves()
    {
        // The same struct copying applies here: the curve is first filled with forward values for
        // all four wheels, then overwritten with sideways values.
        WheelFrictionCurve curve = new WheelFrictionCurve();
        curve.extremumSlip = ForwardExtremumSlip;
        curve.extremumValue = ForwardExtremumValue;
        curve.asymptoteSlip = ForwardAsymptoteSlip;
        curve.asymptoteValue = ForwardAsymptoteValue;
        curve.stiffness = ForwardStiffness;
        mFLWheelCollider.forwardFriction = curve;
        mFRWheelCollider.forwardFriction = curve;
        mRLWheelCollider.forwardFriction = curve;
        mRRWheelCollider.forwardFriction = curve;

        curve.extremumSlip = SidewaysExtremumSlip;
        curve.extremumValue = SidewaysExtremumValue;
        curve.asymptoteSlip = SidewaysAsymptoteSlip;
        curve.asymptoteValue = SidewaysAsymptoteValue;
        curve.stiffness = SidewaysStiffness;
        mFLWheelCollider.sidewaysFriction = curve;
        mFRWheelCollider.sidewaysFriction = curve;
        mRLWheelCollider.sidewaysFriction = curve;
        mRRWheelCollider.sidewaysFriction = curve;
    }

    //绑定重心
    protected void RefreshCenterOfMass()
    {
        // The offset is in the rigidbody's local space and is reapplied every frame from the
        // inspector field.
        rigidbody.centerOfMass = CenterOfMass;
    }

    //绑定自动驾驶点
    protected void RefreshAutoDrivePoint()
    {
        // The center sits at (0, h, 0) and the probes at (∓1, h, aspect) in local space, then each
        // probe is pushed along the center-to-probe line to length AutoDriveMonitorLenth. With
        // aspect 1.2, length 1 and unit scale, the offset (-1, 0, 1.2) has length about 1.562,
        // which gives about (-0.64, 0, 0.77), roughly 40 degrees off forward on each side.
        mAdcpCenter.transform.localPosition = new Vector3(0, AutoDriveMonitorHeight, 0);
        mAdcpFL.transform.localPosition = new Vector3(-1, AutoDriveMonitorHeight, AutoDriveMonitorAspect);
        mAdcpFR.transform.localPosition = new Vector3(1, AutoDriveMonitorHeight, AutoDriveMonitorAspect);

        Vector3 center = mAdcpCenter.transform.position;
        mAdcpFL.transform.position = center + (mAdcpFL.transform.position - center).normalized * AutoDriveMonitorLenth;
        mAdcpFLDir = mAdcpFL.transform.position - center;
        mAdcpFR.transform.position = center + (mAdcpFR.transform.position - center).normalized * AutoDriveMonitorLenth;
        mAdcpFRDir = mAdcpFR.transform.position - center;
    }
    #endregion

    #region Control
    //自动驾驶时的动力控制
    protected void AutoMotorTorque()
    {
        // Shifting to neutral during a spurt ends the spurt at once.
        if (Gears == 0 && mIsSpurt)
        {
            //正在喷射时，发生了换档，停止喷射
            OnStopSpurt();
        }
        float targetRpm;
        float realRpm;
        // A spurt forces clutch 5 whatever the gear; with RpmSection 60 the target becomes 300
        // rpm, and gear 3 alone would give 180.
        int clutch = mIsSpurt ? 5 : Gears;

        targetRpm = clutch * RpmSection;
        // Neutral without a spurt brakes the rear wheels fully and resets the torque, so the next
        // acceleration fades up from zero.
        if (targetRpm == 0)
        {
            //停止
            mRLWheelCollider.motorTorque = 0;
            mRRWheelCollider.motorTorque = 0;
            mRLWheelCollider.brakeTorque = BrakeTorque;
            mRRWheelCollider.brakeTorque = BrakeTorque;
            mCurMotorTorque = 0;
        }
        else if (targetRpm > 0)
        {
            // Only the driven rear wheels are averaged to compare against the target.
            realRpm = (mRLWheelCollider.rpm + mRRWheelCollider.rpm) / 2;
            if (realRpm > targetRpm)
            {
                //超过目标速和需要减速
                mCurMotorTorque = 0;
                // While over target, the brake grows by 360 every frame (10 frames over gives
                // 3600), and it is reset to zero once rpm falls back under target. Torque is
                // zeroed, so the drive then fades up again from zero.
                mRLWheelCollider.brakeTorque += 360;
                mRRWheelCollider.brakeTorque += 360;
            }
            else
            {
                mRLWheelCollider.brakeTorque = 0;
                mRRWheelCollider.brakeTorque = 0;

                // With MotorFading 10 and a 0.02 s frame the factor is 0.2, so torque climbs 0,
                // 400, 720 and so on toward MotorTorque 2000.
                mCurMotorTorque = CalcFadeInValue(mCurMotorTorque, MotorTorque, MotorFading);
            }
            mRLWheelCollider.motorTorque = mCurMotorTorque;
            mRRWheelCollider.motorTorque = mCurMotorTorque;
        }

        // Mirrored into a public field so the current torque is visible in the inspector.
        TestMotorTorque = mCurMotorTorque;
    }

    protected void StressAnalyze()
    {
        // Drag grows linearly with speed: 25 m/s gives 0.1.
        rigidbody.drag = rigidbody.velocity.magnitude / 250;
    }

    //自动驾驶时方向系统控制
    public float TestRpm;
    /// <summary>
    /// Public mirrors written each frame by AutoMotorTorque and RefreshSteer for inspection.
    /// </summary>
    public float TestMotorTorque;

    /// <summary>
    /// Chooses a steering target from the two probes and fades the front wheels toward it.
    /// </summary>
    protected void RefreshSteer()
    {
        float realRpm = (mRLWheelCollider.rpm + mRRWheelCollider.rpm) / 2;
        TestRpm = realRpm;
        // A new target is chosen only with no body contact, outside a collision turn and while the
        // rear wheels are not rolling backwards. Otherwise mExpectSteer keeps its last value, or
        // the one RefreshBodyTurn set, and the fade continues.
        if (mBodyColCount < 1 && !mIsTurning && realRpm >= 0)
        {
            // The left probe is checked first. With a left nearness of 0.2, AutoSteer 90 and
            // CurrentTurn 0, the target is -min(18, 30) = -18, and the wheels get steerAngle +18,
            // which turns right, away from it. A right hit gives a positive target and a left
            // turn. With neither hit, the wheels simply follow CurrentTurn.
            float nextValue = CalcAutoDriveRayTest(mAdcpFLDir);
            if (nextValue < 0.01f)
            {
                nextValue = CalcAutoDriveRayTest(mAdcpFRDir);
                if (nextValue >= 0.01f)
                {
                    mExpectSteer = Mathf.Min(nextValue * AutoSteer - CurrentTurn, MaxDriveSteer);
                }
                else
                {
                    mExpectSteer = -CurrentTurn;
                }
            }
            else
            {
                mExpectSteer = -Mathf.Min(nextValue * AutoSteer + CurrentTurn, MaxDriveSteer);
            }
        }

        // The faded value is negated for the colliders, so a positive mRealSteer steers left.
        mRealSteer = CalcFadeInValue(mRealSteer, mExpectSteer, SteerFading);
        mFLWheelCollider.steerAngle = -mRealSteer;
        mFRWheelCollider.steerAngle = -mRealSteer;

        //转向灯
        mTurnLightLeft.renderer.material.SetFloat("_Flash", IsTurnLeft() ? 1 : 0);
        mTurnLightRight.renderer.material.SetFloat("_Flash", IsTurnRight() ? 1 : 0);
    }

    //发动机声控制
    protected void PlayEngineAudio()
    {
        // Average absolute wheel rpm over 400, capped at 1, sets volume up to 0.3 and pitch from 1
        // to 1.25; for example, 200 rpm gives volume 0.15 and pitch 1.125.
        float rpm = Mathf.Min(1, QueryRpm() / 400);
        mEngineAs.volume = rpm * 0.3f;
        mEngineAs.pitch = rpm / 4 + 1;
    }
    //是否在向右转向
    protected bool IsTurnRight()
    {
        // Below 3 degrees of faded steer neither light flashes. A negative mRealSteer means a
        // positive steerAngle, which is a right turn.
        return Mathf.Abs(mRealSteer) > 3 && mRealSteer < 0;
    }

    //是否在向左转向
    protected bool IsTurnLeft()
    {
        return Mathf.Abs(mRealSteer) > 3 && mRealSteer > 0;
    }

    //计算车身转身逻辑
    protected void RefreshBodyTurn()
    {
        // Handles the turn in place started by OnCollisionStay and keeps the body upright while it
        // runs.
        if (mIsTurning)
        {
            //车身转向与撞击转向计算逻辑

            if ((Gears == 0)
                || (CalcAutoDriveRayTest(mAdcpFLDir) == 0 && CalcAutoDriveRayTest(mAdcpFRDir) == 0 && mBodyColCount == 0))
            {
                // The turn ends when the car is shifted to neutral, or when both probes read
                // exactly zero and no body contact remains.
                mIsTurning = false;
            }
            else
            {
                // When the right side is nearer (mIsTurnPositive), the body yaws left at
                // HitTurnSpeed degrees per second and the wheels are held at full left lock
                // through mExpectSteer; otherwise both go right.
                gameObject.transform.localRotation *= Quaternion.Euler(0, Time.deltaTime * (mIsTurnPositive ? -HitTurnSpeed : HitTurnSpeed), 0);
                mExpectSteer = (mIsTurnPositive ? MaxDriveSteer : -MaxDriveSteer);
            }
            // X and Z rotation are frozen only during the turn, and they are released again on
            // every frame without one.
            rigidbody.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;
        }
        else
        {
            rigidbody.constraints = RigidbodyConstraints.None;
        }
    }
    //自动驾驶时在某点射线检测
    protected float CalcAutoDriveRayTest(Vector3 direction)
    {
        float backValue = 0;
        // Uses the offset's magnitude as the ray length, so only hits within AutoDriveMonitorLenth
        // count.
        RaycastHit[] hits = Physics.RaycastAll(mAdcpCenter.transform.position, direction, direction.magnitude);

        //当射线检测到有碰撞体时
        if (hits.Length != 0)
        {
            // Keeps the closest non-trigger hit and returns 1 minus its distance over the ray
            // length. A hit 0.25 away on a 1-long ray gives 0.75. No hits, or only trigger hits,
            // give 0. The debug line shades from green to red as nearness rises.
            RaycastHit hit = new RaycastHit();
            float lessDis = direction.magnitude;
            for (int i = 0; i < hits.Length; i++)
            {
                //检测目标
                if (!hits[i].collider.isTrigger)
                {
                    float temp = (mAdcpCenter.transform.position - hits[i].point).magnitude;
                    if (temp < lessDis)
                    {
                        lessDis = temp;
                        hit = hits[i];
                    }
                }
            }
            backValue = 1 - lessDis / direction.magnitude;
            Debug.DrawLine(mAdcpCenter.transform.position, hit.point, new Color(backValue, 1 - backValue, 0), 5.0f);
        }
        return backValue;
    }
    //计算渐进值
    protected float CalcFadeInValue(float srcValue, float desValue, float factor)
    {
        float backValue = 0f;
        // The per-frame fraction is capped at 1, so a long frame lands exactly on the target
        // instead of overshooting. From 0 toward 30 with factor 10 and a 0.016 s frame, the step
        // is 0.16, which gives 4.8.
        factor = Time.deltaTime * factor;
        factor = Mathf.Min(1f, factor);
        backValue = srcValue + (desValue - srcValue) * factor;
        return backValue;
    }
    #endregion

    #region DebugInfo
    //绘制重心和自动驾驶侦测线
    protected void DrawDebugInfo()
    {
        //重心
        Debug.DrawLine(rigidbody.worldCenterOfMass, rigidbody.worldCenterOfMass + Vector3.one, Color.red);
        Debug.DrawLine(rigidbody.worldCenterOfMass, rigidbody.worldCenterOfMass - Vector3.one, Color.blue);
        Debug.DrawLine(rigidbody.worldCenterOfMass, rigidbody.worldCenterOfMass + new Vector3(-1, 1, 1), Color.red);
        Debug.DrawLine(rigidbody.worldCenterOfMass, rigidbody.worldCenterOfMass - new Vector3(1, 1, -1), Color.blue);
        //自动驾驶侦点
        Debug.DrawLine(mAdcpCenter.transform.position, mAdcpFL.transform.position, Color.grey);
        // The gray lines show the same center-to-probe segments that CalcAutoDriveRayTest casts
        // along.
        Debug.DrawLine(mAdcpCenter.transform.position, mAdcpFR.transform.position, Color.grey);
    }
    #endregion

    #region Event
    //碰撞速度较大时播放碰撞音效
    void OnCollisionEnter(Collision collision)
    {
        // Only impacts faster than 2 m/s relative speed play the clip, which restarts if it is
        // already playing.
        if (collision.relativeVelocity.magnitude > 2)
        {
            mCollisionAs.Play();
        }
    }

    //碰撞时检测主体碰撞，从而计算是否要转向
    void OnCollisionStay(Collision collisionInfo)
    {
        // Recounted each physics step for this collision, counting only contacts that involve the
        // root object's own collider, so contacts on child colliders such as the wheels are not
        // counted.
        mBodyColCount = 0;

        foreach (ContactPoint contact in collisionInfo.contacts)
        {
            if (contact.thisCollider.gameObject == gameObject || contact.otherCollider.gameObject == gameObject)
            {
                mBodyColCount++;
            }
        }
        // Starts a turn only when in gear and not already turning. Equal probe values, including
        // both zero, leave mIsTurnPositive false, so the car turns right.
        if (mBodyColCount > 0 && Gears > 0 && !mIsTurning)
        {
            //如果碰撞体积大于0且不在自动转向时，检测射线碰撞
            float rightValue;
            float leftValue;

            rightValue = CalcAutoDriveRayTest(mAdcpFRDir);
            leftValue = CalcAutoDriveRayTest(mAdcpFLDir);
            mIsTurning = true;
            mIsTurnPositive = rightValue > leftValue;
        }
    }

    //与碰撞体分离时清除主体碰撞计数
    void OnCollisionExit(Collision collisionInfo)
    {
        // Clearing the count lets RefreshSteer pick new targets and lets RefreshBodyTurn end the
        // turn.
        mBodyColCount = 0;
    }

    //喷烟截止
    public void OnStopSpurt()
    {
        // Also invoked by name from the timer in Spurt; the particles are paused only if Spurt
        // ever created them.
        mIsSpurt = false;
        if (mLeftSmog != null)
        {
            mLeftSmog.Pause();
            mRightSmog.Pause();
        }
    }

    //禁用按钮碰撞体，并摧毁自动生成的DragObject
    protected void DisableCollider(GameObject go)
    {
        // Removing the DragObject drops the handlers SetFirstPersonView subscribed to it, so
        // re-entering first person can add a new one.
        go.GetComponent<BoxCollider>().enabled = false;
        go.GetComponent<BoxCollider>().isTrigger = true;
        DragObject dragObject = go.GetComponent<DragObject>();
        if(dragObject != null)
            Destroy(dragObject);
    }
    //给物体添加DragObject并且激活碰撞体
    protected DragObject AddDragObjectAndEnableCollider(GameObject go, bool needDragObject = true)
    {
        // With needDragObject false, only the collider is enabled; the hit panel uses this as the
        // surface that the steering handlers raycast against.
        go.GetComponent<BoxCollider>().isTrigger = true;
        go.GetComponent<BoxCollider>().enabled = true;
        if (!needDragObject)
            return null;
        DragObject drag = go.GetComponent<DragObject>();
        if (drag == null)
        {
            drag = go.AddComponent<DragObject>();
        }
        drag.CanDragMove = false;
        return drag;
    }
    //开始按喇叭
    protected bool OnTouchHornBegin(DragObject sender)
    {
        // The horn sound starts only if it is not already playing, so holding or repeated taps do
        // not stack it.
        if (!Common.IsPlaySoundEffect("Common:007"))
        {
            Common.PlaySoundEffect("Common:007");
        }
        return false;
    }
    //按喇叭结束
    protected bool OnTouchHornEnd(DragObject sender)
    {
        return false;
    }
    //开始开雨刷
    protected bool OnTouchWashBegin(DragObject sender)
    {
        // Killing running tweens first stops a press and a release animation from fighting over
        // the same transform; the button sinks to -0.045 over 0.15 s.
        HOTween.Kill(mWash.transform);
        TweenParms tp = new TweenParms();
        tp.Prop("localPosition", new Vector3(0, -0.045f, 0));
        HOTween.To(mWash.transform, 0.15f, tp);
        return true;
    }
    //雨刷开启结束
    protected bool OnTouchWashEnd(DragObject sender)
    {
        // On release the button rests at -0.03 while the wiper is on and at zero while it is off.
        HOTween.Kill(mWash.transform);
        if (mIsWashOn)
        {
            TweenParms tp = new TweenParms();
            tp.Prop("localPosition", new Vector3(0, -0.03f, 0));
            HOTween.To(mWash.transform, 0.15f, tp);
        }
        else
        {
            TweenParms tp = new TweenParms();
            tp.Prop("localPosition", Vector3.zero);
            HOTween.To(mWash.transform, 0.15f, tp);
        }
        return true;
    }
    //雨刷开关
    protected bool OnClickWash(DragObject sender)
    {
        // Toggles the wiper, then reuses OnTouchWashEnd to move the button to its new rest height.
        // Turning it on plays the animation and subscribes OnWashAnimationCompleted, which replays
        // it, so the wiper loops until turning it off unsubscribes.
        mIsWashOn = !mIsWashOn;
        OnTouchWashEnd(null);
        if (mIsWashOn)
        {
            mEntity.PlayAnimation("wiper_wash", 0.1f, 0.9f);
            mEntity.OnAnimationCompleted += OnWashAnimationCompleted;
            Common.StopSoundEffect("Common:008");
            Common.PlaySoundEffect("Common:008");
        }
        else
        {
            mEntity.OnAnimationCompleted -= OnWashAnimationCompleted;
        }
        return true;
    }
    //雨刷开启完成
    protected void OnWashAnimationCompleted()
    {
        // Each completed pass starts the next and restarts the wiper sound.
        mEntity.PlayAnimation("wiper_wash", 0.1f, 0.9f);
        Common.StopSoundEffect("Common:008");
        Common.PlaySoundEffect("Common:008");
    }
    //开始开除危险警报
    protected bool OnTouchAlarmBegin(DragObject sender)
    {
        // Same press animation as the wiper button.
        HOTween.Kill(mAlarm.transform);
        TweenParms tp = new TweenParms();
        tp.Prop("localPosition", new Vector3(0, -0.045f, 0));
        HOTween.To(mAlarm.transform, 0.15f, tp);
        return true;
    }
    //除危险警报频闪结束
    protected bool OnTouchAlarmEnd(DragObject sender)
    {
        HOTween.Kill(mAlarm.transform);
        if (mIsAlarmOn)
        {
            TweenParms tp = new TweenParms();
            tp.Prop("localPosition", new Vector3(0, -0.03f, 0));
            HOTween.To(mAlarm.transform, 0.15f, tp);
        }
        else
        {
            TweenParms tp = new TweenParms();
            tp.Prop("localPosition", Vector3.zero);
            HOTween.To(mAlarm.transform, 0.15f, tp);
        }
        return true;
    }
    //除危险警报开关
    protected bool OnClickAlarm(DragObject sender)
    {
        // The alarm clip loops while on and stops when toggled off; OnTouchAlarmEnd sets the
        // button's rest height.
        mIsAlarmOn = !mIsAlarmOn;
        OnTouchAlarmEnd(null);
        if (mIsAlarmOn)
        {
            mAlarmAs.loop = true;
            mAlarmAs.Play();
        }
        else
        {
            mAlarmAs.Stop();
        }

        return true;
    }
    //开始操控方向盘
    protected bool OnTouchSteerBegin(DragObject sender)
    {
        // Both the steering wheel center and the touch point are projected onto the hit panel in
        // panel-local space; mLastDir becomes the unit vector from that center to the touch.
        RaycastHit hit;
        HOTween.Kill(mSteer.transform);
        WJUtils.IsWorldPointHitGameObject(mSteer.transform.position, mHitPanel, out hit);
        mSteerCenter = mHitPanel.transform.worldToLocalMatrix.MultiplyPoint(hit.point);

        WJUtils.IsScreenPointHitGameObject(UICamera.currentTouch.pos, mHitPanel, out hit);
        mLastDir = mHitPanel.transform.worldToLocalMatrix.MultiplyPoint(hit.point);
        mLastDir -= mSteerCenter;
        mLastDir.Normalize();

        return true;
    }
    //方向盘弹回
    protected bool OnTouchSteerEnd(DragObject sender)
    {
        // The wheel springs back to zero over 0.3 s, while CurrentTurn is cleared at once.
        HOTween.Kill(mSteer.transform);
        TweenParms tp = new TweenParms();
        tp.Prop("localRotation", Vector3.zero);
        HOTween.To(mSteer.transform, 0.3f, tp);
        CurrentTurn = 0f;
        return true;
    }
    //方向盘手动操控
    protected bool OnSteerMoving(DragObject sender, Vector2 delta)
    {
        RaycastHit hit;
        WJUtils.IsScreenPointHitGameObject(UICamera.currentTouch.pos, mHitPanel, out hit);
        Vector3 curDir = mHitPanel.transform.worldToLocalMatrix.MultiplyPoint(hit.point);
        curDir -= mSteerCenter;
        curDir.Normalize();

        // Quaternion.Angle gives only the size of the rotation between the last and current touch
        // directions; the sign of temp.y, taken from their cross product, decides which way it is
        // applied.
        float curAngle = Quaternion.Angle(Quaternion.LookRotation(curDir), Quaternion.LookRotation(mLastDir));

        Vector3 temp = Vector3.Cross(curDir, mLastDir).normalized * 900;
        temp += mSteerCenter;
        curAngle = temp.y < 0f ? curAngle : -curAngle;
        mLastDir = curDir;

        Vector3 eulerAngles = mSteer.transform.localEulerAngles;
        eulerAngles += new Vector3(0, curAngle, 0);
        // localEulerAngles.y lies in 0–360, so values above 180 are left turns, clamped to at
        // least 270 (-90 degrees), and the rest are clamped to at most 90.
        if (eulerAngles.y > 180)
        {
            eulerAngles.y = Mathf.Max(270, eulerAngles.y);
        }
        else
        {
            eulerAngles.y = Mathf.Min(90, eulerAngles.y);
        }
        mSteer.transform.localEulerAngles = eulerAngles;
        // Maps the clamped angle to -10..10: 350 gives (350 - 360) / 9 ≈ -1.11, 45 gives 5 and 90
        // gives 10.
        if (eulerAngles.y >= 270)
        {
            CurrentTurn = (eulerAngles.y - 360) / 9;
        }
        else
        {
            CurrentTurn = eulerAngles.y / 9;
        }
        return true;
    }


    //强制漂移
    public void ForceTurn()
    {
        // Ignored during a forced spin or a collision turn; 180 is the number of degrees Update
        // spins through.
        if (!mIsForceTurning && !mIsTurning)
        {
            mIsForceTurning = true;
            mForceTurningValue = 180;
        }
    }

    #endregion
    /// <summary>
    /// 设置为第三人称
    /// </summary>
    public void SetThirdPersonView()
    {
        // A 20000 Hz cutoff leaves the sound effectively unfiltered, while first person uses 2000
        // Hz. The wiper is switched off through OnClickWash so its animation handler is
        // unsubscribed before the controls are disabled.
        mEngineAs.gameObject.GetComponent<AudioLowPassFilter>().cutoffFrequency = 20000f;
        mAlarmAs.gameObject.GetComponent<AudioLowPassFilter>().cutoffFrequency = 20000f;
        mCollisionAs.gameObject.GetComponent<AudioLowPassFilter>().cutoffFrequency = 20000f;

        if (mIsWashOn)
        {
            OnClickWash(null);
        }
        DisableCollider(mHorn);
        DisableCollider(mWash);
        DisableCollider(mAlarm);
        DisableCollider(mSteer);
        DisableCollider(mHitPanel);

        rigidbody.interpolation = RigidbodyInterpolation.Interpolate;
    }
    /// <summary>
    ///  设置为第一人称
    /// </summary>
    public void SetFirstPersonView()
    {
        // Muffles all three sources and turns the cockpit objects into touch targets with their
        // handlers.
        mEngineAs.gameObject.GetComponent<AudioLowPassFilter>().cutoffFrequency = 2000f;
        mAlarmAs.gameObject.GetComponent<AudioLowPassFilter>().cutoffFrequency = 2000f;
        mCollisionAs.gameObject.GetComponent<AudioLowPassFilter>().cutoffFrequency = 2000f;

        rigidbody.interpolation = RigidbodyInterpolation.None;

        DragObject dragObject = AddDragObjectAndEnableCollider(mHorn);
        dragObject.TouchEffectRotationBy = Vector3.zero;
        dragObject.TouchEffectScaleBy = Vector3.zero;
        dragObject.TouchEffectPositionBy = new Vector3(0, -0.03f, 0);
        dragObject.EffectDuration = 0.2f;
        dragObject.OnTouchBegin += OnTouchHornBegin;
        dragObject.OnTouchEnd += OnTouchHornEnd;

        dragObject = AddDragObjectAndEnableCollider(mWash);
        dragObject.NoTouchEffect = true;
        dragObject.OnTouchBegin += OnTouchWashBegin;
        dragObject.OnTouchEnd += OnTouchWashEnd;
        dragObject.OnClick += OnClickWash;

        dragObject = AddDragObjectAndEnableCollider(mAlarm);
        dragObject.NoTouchEffect = true;
        dragObject.OnTouchBegin += OnTouchAlarmBegin;
        dragObject.OnTouchEnd += OnTouchAlarmEnd;
        dragObject.OnClick += OnClickAlarm;

        dragObject = AddDragObjectAndEnableCollider(mSteer);
        dragObject.NoTouchEffect = true;
        dragObject.OnTouchBegin += OnTouchSteerBegin;
        dragObject.OnTouchEnd += OnTouchSteerEnd;
        dragObject.OnMoving += OnSteerMoving;

        AddDragObjectAndEnableCollider(mHitPanel, false);
    }

    /// <summary>
    /// 进行喷射
    /// </summary>
    public void Spurt()
    {
        // Does nothing in neutral or while paused. CancelInvoke followed by Invoke restarts the 5
        // s timer, so repeated spurts extend it. The smoke is created once on the rear wheels and
        // then only resumed.
        if (Gears != 0 && !mIsPause)
        {
            mIsSpurt = true;
            CancelInvoke("OnStopSpurt");
            Invoke("OnStopSpurt", 5f);
            if (mLeftSmog == null)
            {
                mLeftSmog = ParticleControl.Generate(mRLWheel, Vector3.zero, "car_speed");
                mRightSmog = ParticleControl.Generate(mRRWheel, Vector3.zero, "car_speed");
                mLeftSmog.Emit(0f);
                mRightSmog.Emit(0f);
            }
            mLeftSmog.Resume();
            mRightSmog.Resume();
        }
    }
    /// <summary>
    /// 暂停
    /// </summary>
    public void Pause()
    {
        // Brakes the rear wheels and ends any spurt; Update skips all driving logic until Resume.
        if (!mIsPause)
        {
            mIsPause = true;
            mRLWheelCollider.brakeTorque = BrakeTorque;
            mRRWheelCollider.brakeTorque = BrakeTorque;
            OnStopSpurt();
        }
    }
    /// <summary>
    /// 继续
    /// </summary>
    public void Resume()
    {
        // Only clears the flag; the next Update's AutoMotorTorque sets brake and torque again
        // according to the gear.
        if (mIsPause)
        {
            mIsPause = false;
        }
    }
    /// <summary>
    /// 询问当前转速
    /// </summary>
    /// <returns></returns>
    public float QueryRpm()
    {
        // Averages all four wheels and returns the absolute value, so reversing also gives a
        // positive rpm.
        float rpm = mFLWheelCollider.rpm + mFRWheelCollider.rpm + mRLWheelCollider.rpm + mRRWheelCollider.rpm;
        rpm /= 4;
        return Mathf.Abs(rpm);
    }
}
