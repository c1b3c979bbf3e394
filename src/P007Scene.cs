/*
 * Runs a refuelling page as one chain of steps, each started by the previous step's tween
 * OnComplete callback, an Invoke timer or a DragObject touch event. The car drives in and is
 * snapped to its spot, the camera moves and the fuel cap opens. A downward swipe then seats the
 * gas gun, and holding the clasp pours oil into the P007OilBox until its OnPourCompleted fires.
 * Touching the cap closes it before CompleteGame. BindElement must run first because every later
 * step uses the objects it finds by scene name.
 */
using UnityEngine;
using Holoville.HOTween;

public class P007Scene : PBase
{
    //玩家小车；
    protected PlayerCar mCar;
    //汽油箱盖
    protected GameObject mGasCap;
    //加油枪，
    protected GameObject mGasGun;
    //加油枪扳锁，
    protected GameObject mGasGunClasp;
    //油箱
    protected P007OilBox mOilbox;
    //摄像机位置
    protected GameObject mCameraPos;
    //摄像机近位置
    protected GameObject mCameraPosNear;
    //指示物体
    protected FingerPromptObject mPrompt;
    //车的目的地位置，
    protected GameObject mCarPos;
    //车的动画旋转效果
    protected TweenRotation mTwRotation;
    //车的动画位置归置效果
    protected TweenPosition mTwPosition;
    //触摸屏幕坐标
    protected Vector2 mTouchPos = Vector2.zero;

    public P007Scene()
    {

    }

    // Use this for initialization
    protected override void SuperAwake()
    {
        base.SuperAwake();
        // Created at awake so it already exists when the InitGame chain later shows prompts.
        mPrompt = new FingerPromptObject();
    }

    // Use this for initialization
    protected override void SuperStart()
    {
        base.SuperStart();
    }

    protected override void InitGame()
    {
        base.InitGame();
        BindElement();
        MoveCarIn();
    }

    //绑定相关元素，
    protected void BindElement()
    {
        mCar = GameObject.Find("PlayerCar").AddComponent<PlayerCar>();
        mGasCap = WJUtils.FindGameObjectByNameInAllChildren(mCar.gameObject, "carGas");
        mGasGun = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("gasBox"), "gasGun");
        mGasGunClasp = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("gasBox"), "gasGun_Button");
        mCameraPos = GameObject.Find("CameraPos");
        mCameraPosNear = GameObject.Find("CameraPosNear");
        mOilbox = GameObject.Find("fuelBox").AddComponent<P007OilBox>();
        mCarPos = GameObject.Find("PlayerCarDesPos");
        // Both shake tweens sit on the object named "body". Their style is switched to Loop while
        // the clasp is held and back to Once otherwise.
        mTwRotation = GameObject.Find("body").GetComponent<TweenRotation>();
        mTwPosition = GameObject.Find("body").GetComponent<TweenPosition>();
    }
    //移动车入，
    protected void MoveCarIn()
    {
        Common.PlaySoundEffect("P007:001");
        mTwRotation.style = UITweener.Style.Once;
        mTwPosition.style = UITweener.Style.Once;
        mCar.gameObject.AddComponent<Entity>().PlayAnimation("face", WrapMode.Loop, 0.1f, 0.9f);
        // Gear 1 with 1000 motor torque drives the car, and arrival is polled every 0.01 s.
        mCar.Gears = 1;
        mCar.MotorTorque = 1000;
        InvokeRepeating("OnMoveCarPositionCheck", 0.01f, 0.01f);
    }
    //检测车的位置变化，
    protected void OnMoveCarPositionCheck()
    {
        // Being within 1 unit of the target counts as arrived. Polling is cancelled so this runs
        // only once, the car brakes and drops to gear 0, and a 0.6 s tween snaps it to the exact
        // target position.
        if ((mCar.transform.position - mCarPos.transform.position).magnitude <= 1)
        {
            CancelInvoke("OnMoveCarPositionCheck");
            mCar.BrakeTorque = 1000;
            mCar.Gears = 0;
            TweenParms parms = new TweenParms();
            parms.Prop("position", mCarPos.transform.position, false);
            parms.Ease(EaseType.Linear);
            parms.OnComplete(delegate()
            {
                OnMoveCarInOver();
            });

            HOTween.To(mCar.transform, 0.6f, parms);
        }
    }
    //移动车入结束，
    protected void OnMoveCarInOver()
    {
        Common.StopSoundEffect("P007:001");
        Common.PlaySoundEffect("P007:002");
        TweenParms parms = new TweenParms();
        parms.Prop("position", mCameraPos.transform.position, false);
        parms.Prop("rotation", mCameraPos.transform.rotation, false);
        // The camera waits 3 s, then moves to CameraPos over 1.2 s before the cap opens.
        parms.Delay(3);
        parms.Ease(EaseType.EaseInOutSine);
        parms.OnComplete(delegate()
        {
            OnOpenCarGasCap();
        });

        HOTween.To(Camera.main.transform, 1.2f, parms);
    }
    //打开汽油箱盖
    protected void OnOpenCarGasCap()
    {
        TweenParms parms = new TweenParms();
        // An absolute local rotation of (0, -90, 0) swings the cap open, and EaseInOutBack
        // overshoots before settling.
        parms.Prop("localRotation", new Vector3(0, -90, 0), false);
        parms.Ease(EaseType.EaseInOutBack);
        parms.OnComplete(delegate()
        {
            OnReplaceGasgunEnter();
        });
        HOTween.To(mGasCap.transform, 0.6f, parms);
        Common.PlaySoundEffect("P007:003");
    }
    //放回加油枪提示，
    protected void OnReplaceGasgunEnter()
    {
        mPrompt.ShowPromptObjectToObject(mGasGunClasp, mGasCap, new Vector3(0, -0.05f, 0), new Vector3(0.05f, -0.07f, 0), 0.6f);
        DragObject obj = mGasGun.AddComponent<DragObject>();
        obj.NoTouchEffect = true;
        // CanDragMove false keeps the gun in place, so only its touch events are used, as a swipe
        // gesture.
        obj.CanDragMove = false;
        obj.OnTouchBegin += OnTouchGasgunBegin;
        obj.OnMoving += OnGasgunMoving;
    }
    //触碰到汽油枪
    protected bool OnTouchGasgunBegin(DragObject sender)
    {
        mPrompt.HidePrompt();
        // Stored for OnGasgunMoving, which compares later touches against this start point.
        mTouchPos = UICamera.currentTouch.pos;
        return true;
    }
    //汽油枪移动状态，
    protected bool OnGasgunMoving(DragObject sender, Vector2 delta)
    {
        // Fires as soon as the touch is at a smaller screen y than where it began, for example
        // start y 400 and current y 399. Removing focus and disabling the DragObject make it fire
        // once.
        if (mTouchPos.y > UICamera.currentTouch.pos.y)
        {
            OnReplaceGasgun();
            sender.RemoveEventFocus();
            sender.enabled = false;
        }
        return true;
    }
    //加油枪归位，
    protected void OnReplaceGasgun()
    {
        Common.PlaySoundEffect("P007:004");
        TweenParms param = new TweenParms();
        // First rotates the gun back to zero, then in the callback pushes it to local z -0.13
        // while keeping x and y. param is reassigned inside the closure only after the first tween
        // has started.
        param.Prop("localRotation", Vector3.zero);
        param.Ease(EaseType.EaseOutBack);
        param.OnComplete(delegate()
        {
            Vector3 pos = mGasGun.transform.localPosition;
            pos.z = -0.13f;
            param = new TweenParms();
            param.Prop("localPosition", pos);
            param.Ease(EaseType.EaseOutBack);
            param.OnComplete(delegate()
            {
                // Removing the collider stops further touches on the seated gun. The camera then
                // closes in and pouring begins.
                GameObject.Destroy(mGasGun.GetComponent<BoxCollider>());
                MoveCamera(Camera.main,null,mCameraPosNear,delegate(){
                    OnStartPourOil();
                }, 0.8f, 0f, 0f);
            });
            HOTween.To(mGasGun.transform, 0.5f, param);
        });
        HOTween.To(mGasGun.transform, 0.5f, param);
    }
    //开始灌汽油，
    protected void OnStartPourOil()
    {
        Common.PlaySoundEffect("P007:005");
        mOilbox.Show();
        // The clasp prompt and its touch handling start 0.6 s after the box begins sliding in.
        Invoke("OnOpenGasGunClaspPrompt", 0.6f);
    }
    //汽油枪扳锁提示，
    protected void OnOpenGasGunClaspPrompt()
    {
        mPrompt.ShowPromptObjectToObject(mGasGunClasp, mGasGunClasp, new Vector3(0.06f, -0.07f, 0), new Vector3(0.06f, -0.08f, 0), 0.6f);
        mOilbox.OnPourCompleted += OnPourCompleted;
        //添加拖动物体脚本；
        DragObject obj = mGasGunClasp.AddComponent<DragObject>();
        obj.NoTouchEffect = true;
        obj.CanDragMove = false;
        obj.OnTouchBegin += OnTouchGasGunClaspBegin;
        obj.OnTouchEnd += OnTouchGasGunClaspEnd;
    }
    //灌油过程完成，
    protected void OnPourCompleted()
    {
        Vector3 pos = mGasGun.transform.localPosition;
        // The gun is pulled back to local z -1, then tilted to (-25, 0, 0) in the callback.
        pos.z = -1f;
        TweenParms param = new TweenParms();
        param.Prop("localPosition", pos);
        param.Ease(EaseType.EaseOutBack);
        param.OnComplete(delegate()
        {
            param = new TweenParms();
            param.Prop("localRotation", new Vector3(-25, 0, 0));
            param.Ease(EaseType.EaseOutBack);
            HOTween.To(mGasGun.transform, 0.5f, param);

        });
        HOTween.To(mGasGun.transform, 0.5f, param);
        Common.PlaySoundEffect("P007:005");
        mOilbox.Hide(0.6f);
        // Focus and collider are dropped so the clasp takes no more touches. Calling
        // OnTouchGasGunClaspEnd directly then releases the clasp, stops the oil and its sound, and
        // ends the shake even if the player is still holding on. null works because that method
        // never reads sender.
        mGasGunClasp.GetComponent<DragObject>().RemoveEventFocus();
        //去除碰撞体做防触碰处理；
        GameObject.Destroy(mGasGunClasp.GetComponent<BoxCollider>());
        OnTouchGasGunClaspEnd(null);
        Invoke("OnStartCloseCarGasCap", 1f);
        mTwRotation.style = UITweener.Style.Once;
        mTwPosition.style = UITweener.Style.Once;
    }
    //触碰到加油枪布锁，
    protected bool OnTouchGasGunClaspBegin(DragObject sender)
    {
        mPrompt.HidePrompt();
        mOilbox.Open();
        Common.PlaySoundEffect("P007:006");
        // Killing tweens on the clasp first keeps a release animation from an earlier touch from
        // fighting this press.
        HOTween.Kill(mGasGunClasp.transform);
        TweenParms param = new TweenParms();
        param.Prop("localRotation", new Vector3(45, 0, 0));
        param.Ease(EaseType.EaseInOutBack);
        HOTween.To(mGasGunClasp.transform, 0.3f, param);
        // Loop keeps the body shaking while the clasp is held. Each press picks a new random
        // target rotation between 0.3 and 1 on every axis.
        mTwRotation.style = UITweener.Style.Loop;
        mTwPosition.style = UITweener.Style.Loop;
        mTwRotation.to = new Vector3(UnityEngine.Random.Range(0.3f, 1.0f), UnityEngine.Random.Range(0.3f, 1.0f), UnityEngine.Random.Range(0.3f, 1.0f));
        mTwRotation.PlayForward();
        mTwPosition.PlayForward();
        return false;
    }
    //触碰结束
    protected bool OnTouchGasGunClaspEnd(DragObject sender)
    {
        Common.StopSoundEffect("P007:006");
        HOTween.Kill(mGasGunClasp.transform);
        TweenParms param = new TweenParms();
        param.Prop("localRotation", Vector3.zero);
        HOTween.To(mGasGunClasp.transform, 0.2f, param);
        mOilbox.Close();
        // Switching back to Once stops the shake from repeating.
        mTwRotation.style = UITweener.Style.Once;
        mTwPosition.style = UITweener.Style.Once;
        return true;
    }
    //准备关闭汽油箱盖
    protected void OnStartCloseCarGasCap()
    {
        mPrompt.ShowPromptObjectToObject(mGasCap, mGasCap, new Vector3(0.11f, -0.1f, 0), new Vector3(-0.03f, -0.11f, 0), 0.6f);
        DragObject drag = mGasCap.AddComponent<DragObject>();
        drag.NoTouchEffect = true;
        drag.CanDragMove = false;
        drag.OnTouchBegin += OnTouchGasCapBegin;
    }
    //触碰到汽油箱盖，
    protected bool OnTouchGasCapBegin(DragObject sender)
    {
        Common.PlaySoundEffect("P007:007");
        mPrompt.HidePrompt();
        // Removing focus at once means only the first touch closes the cap.
        sender.RemoveEventFocus();
        TweenParms parms = new TweenParms();
        parms.Prop("localRotation", Vector3.zero, false);
        parms.Ease(EaseType.Linear);
        parms.OnComplete(delegate()
        {
            Common.PlaySoundEffect("P007:008");
            MoveCamera(Camera.main, null, mCameraPos, delegate()
            {
                // Gear 1 is set again once the camera is back at CameraPos, just before
                // CompleteGame.
                mCar.Gears = 1;
                CompleteGame();
            }, 0.8f, 0f, 0f);
        });
        HOTween.To(mGasCap.transform, 0.3f, parms);
        return false;
    }

    protected override PageNumber GetPageNum()
    {
        return PageNumber.P007;
    }
}
