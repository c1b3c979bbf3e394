/*
 * Runs an interactive truck scene: the player drags an inflator onto the truck's right point,
 * pumps a rod until the truck's pump clip finishes, repeats this on the left, then drags boxes
 * into slots before a scripted ending drives the truck away. Control passes from stage to stage
 * through DragObject callbacks, HOTween completion delegates and Unity Invoke calls by method
 * name, so renaming an invoked method breaks the chain without a compile error. mCurrentPlacePoint
 * picks the inflator target, mCurrentPlacedNum picks the next box slot, and mInflatorRodOffsetY
 * with mLastOffsetY carry rod strokes into OnInflating's animation speeds.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins;
using Holoville.HOTween.Path;


public class P014Scene : PBase {
    protected Entity mTruck;
    protected Entity mDriver;
    protected Entity mPlayer;
    protected Entity mInflator;
    protected GameObject mPlayerEndPosition;
    protected GameObject mInflatorDragCollider;
    protected GameObject mInflatorRight;
    protected GameObject mInflatorLeft;
    protected GameObject mInflatorRod;
    protected ArrowsPrompt3D mArrowPrompt3D;
    protected FingerYoYo mFingerPrompt;
    protected GameObject mCameraPos1;
    protected GameObject mCameraPos2;
    protected GameObject mCameraPosLeft;
    protected GameObject mCameraPosRight;
    /// <summary>
    /// Slots found by the names Box0 to Box9, with missing names skipped; boxes fill them strictly
    /// in this list order.
    /// </summary>
    protected List<GameObject> mBoxPlacedPoints;
    protected GameObject mBoxDragCollider;
    protected HOPath mDriverPath;
    protected GameObject mRecoverPosition;

    /// <summary>
    /// Starts as right, the enum's zero value, so the first inflator target and pump clip are the
    /// right-hand ones.
    /// </summary>
    protected PlacedPoint mCurrentPlacePoint;
    /// <summary>
    /// Running sum of rod drag within one touch; the sum itself is not clamped, so a drag past a
    /// limit must be undone before the rod moves again.
    /// </summary>
    protected float mInflatorRodOffsetY;
    /// <summary>
    /// Most negative per-move change seen so far, decayed by OnInflating; it stays at zero or below
    /// and drives the pump speed.
    /// </summary>
    protected float mLastOffsetY;
    /// <summary>
    /// Index of the next empty slot in mBoxPlacedPoints; reaching Count ends box placing.
    /// </summary>
    protected int mCurrentPlacedNum;

    protected enum PlacedPoint
    {
        right,
        left,
    }

    protected override void SuperAwake()
    {
        base.SuperAwake();
    }

    protected override void SuperStart()
    {
        base.SuperStart();
    }

    protected override void InitGame()
    {
        base.InitGame();
        BindAndInitElement();
    }

    /// <summary>
    /// Finds scene objects by name and adds the Entity, DragObject and collider components that the
    /// handlers read. The truck and inflator clips start at speed 0, so they stay frozen until
    /// pumping raises their speed. This must run before any touch handler, since every handler
    /// reads these fields.
    /// </summary>
    protected void BindAndInitElement()
    {
        GameObject aPlayerPos = GameObject.Find("Art/PlayerPos");
        mPlayer = GameManager.Instance.GeneratePlayer(aPlayerPos);
        mPlayer.PlayAnimation("Idle", WrapMode.Loop, 0.1f, 0.9f);
        mPlayerEndPosition = GameObject.Find("PlayerEndPos");
        
        GameObject aDriver = GameObject.Find("Art/Driver");
        mDriver = aDriver.AddComponent<Entity>();
        mDriver.PlayAnimation("Idle", WrapMode.Loop, 0.1f, 0.9f);

        GameObject aDriverPath = GameObject.Find("DriverPath");
        mDriverPath = aDriverPath.GetComponent<HOPath>();
        

        GameObject aTruck = GameObject.Find("Art/Truck");
        mTruck = aTruck.AddComponent<Entity>();
        mTruck.PlayAnimation("Pump_right", WrapMode.Loop, 0.1f, 0.9f);
        mTruck.AnimationSpeed = 0;
        mTruck.OnAnimationCompletedWithName += OnAnimationCompletedWithName;

        GameObject aInflatorNoBones = GameObject.Find("inflator");
        mInflator = aInflatorNoBones.AddComponent<Entity>();
        mInflator.PlayAnimation("Connect_1", 0.1f, 0.9f);
        mInflator.AnimationSpeed = 0;

        // The inflator slides in now, but it becomes draggable only when that tween completes.
        EnterInflator(0.6f);

        mInflatorRod = GameObject.Find("Inflator_1");
        // The rod collider stays off until the inflator is docked, so the rod can't be pumped
        // early.
        BoxCollider aRodPumpCollider = mInflatorRod.AddComponent<BoxCollider>();
        aRodPumpCollider.enabled = false;

        DragObject aRodPumpDrag = mInflatorRod.AddComponent<DragObject>();
        // The rod doesn't follow the finger; OnInflatorRodMoving turns the drag into a clamped
        // vertical offset instead.
        aRodPumpDrag.CanDragMove = false;
        aRodPumpDrag.NoTouchEffect = true;
        aRodPumpDrag.OnTouchBegin += OnTouchInflatorRodBegin;
        aRodPumpDrag.OnTouchEnd += OnTouchInflatorRodEnd;
        aRodPumpDrag.OnMoving += OnInflatorRodMoving;

        GameObject aSceneColliders = GameObject.Find("SceneCollider");
        mInflatorDragCollider = WJUtils.FindGameObjectByNameInAllChildren(aSceneColliders, "InflatorDragCollider");
        mInflatorDragCollider.SetActive(false);
        mInflatorLeft = GameObject.Find("InflatorLeft");
        mInflatorRight = GameObject.Find("InflatorRight");

        mArrowPrompt3D = ArrowsPrompt3D.Generate();
        mFingerPrompt = new FingerYoYo();

        mCameraPos1 = GameObject.Find("CameraPos1");
        mCameraPos2 = GameObject.Find("CameraPos2");
        mCameraPosLeft = GameObject.Find("CameraPosLeft");
        mCameraPosRight = GameObject.Find("CameraPosRight");

        mBoxPlacedPoints = new List<GameObject>();
        // Up to ten slots are collected; each slot material gets alpha 0, so the marker starts
        // fully transparent.
        for (int i = 0; i < 10; i++)
        {
            GameObject aBox = GameObject.Find("BoxPlacedPoints/Box" + i);
            if (!aBox) continue;
            aBox.renderer.material.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
            mBoxPlacedPoints.Add(aBox);
        }

        mBoxDragCollider = GameObject.Find("BoxDragCollider");
        mBoxDragCollider.SetActive(false);

        mRecoverPosition = GameObject.Find("RecoverPosition");
    }

    protected void ShowDriverMoodGood()
    {
        Moodbox.ShowMoodbox(mDriver.gameObject, MoodType.moodGood);
        // Invoke looks the method up by its name string, so renaming HideDriverMood breaks this
        // silently.
        Invoke("HideDriverMood", 1.6f);
    }

    protected void HideDriverMood()
    {
        Moodbox.HideMoodbox(mDriver.gameObject);
    }

    /// <summary>
    /// Every inflator target lookup goes through here, so changing mCurrentPlacePoint retargets
    /// drags, tweens and arrow prompts at once.
    /// </summary>
    protected GameObject QueryCurPlacePos()
    {
        return mCurrentPlacePoint == PlacedPoint.right ? mInflatorRight : mInflatorLeft;
    }

    protected void EnterInflator(float delay)
    {
        Common.PlaySoundEffect("P014:002");
        TweenParms aParms = new TweenParms();
        // Moves 2.6 units toward negative local x from wherever the inflator currently sits, with
        // an overshooting ease.
        aParms.Prop("localPosition", mInflator.transform.localPosition + new Vector3(-2.6f, 0.0f, 0.0f));
        aParms.Ease(EaseType.EaseOutBack);
        aParms.Delay(delay);
        // DragObject is added only after the inflator arrives, so it can't be grabbed mid-slide.
        aParms.OnComplete(delegate()
        {
            DragObject aDragObject = mInflator.gameObject.AddComponent<DragObject>();
            aDragObject.IsSmoothMove = true;
            aDragObject.NoTouchEffect = true;
            aDragObject.OnMoveBegin += OnDragInflatorStart;
            aDragObject.OnTouchBegin += OnTouchInflatorBegin;
            aDragObject.OnTouchEnd += OnTouchInflatorEnd;
            aDragObject.OnMoving += OnInflatorMoving;

        });

        HOTween.To(mInflator.transform, 0.6f, aParms);
    }

    protected void EnterPlaceBox()
    {
        // Box dragging is enabled only once the camera has reached CameraPos1.
        MoveCamera(Camera.main, null, mCameraPos1, delegate()
        {
            GameObject aBoxPoint = GameObject.Find("BoxPoint");
            for (int i = 0; i < aBoxPoint.transform.childCount; i++)
            {
                GameObject aBox = aBoxPoint.transform.GetChild(i).gameObject;
                DragObject aDrag = aBox.AddComponent<DragObject>();
                aDrag.NoTouchEffect = true;
                aDrag.IsSmoothMove = true;
                aDrag.OnTouchBegin += OnTouchBoxBegin;
                aDrag.OnMoving += OnBoxMoving;
                aDrag.OnTouchEnd += OnTouchBoxEnd;
                aBox.AddComponent<RigidbodySound>().HitSoundId = "P014:009";
                aBox.AddComponent<RigidbodyRecover>().RecoverPos = mRecoverPosition.transform.position;
                // Random.Range with int arguments excludes the max, so each box gets an upward
                // force between 100 and 299.
                aBox.rigidbody.AddForce(Vector3.up * Random.Range(100, 300));
            }
            mBoxDragCollider.SetActive(true);
            
            Common.PlaySoundEffect("P014:007");
        }, 1.2f, 0.1f, 0.0f);

        // The player is hidden at once, before the camera move finishes; OnFinishStoryStep1 shows
        // it again.
        mPlayer.gameObject.SetActive(false);
    }

    /// <summary>
    /// Walks the player to PlayerEndPos over 3 s, then turns the player and the driver toward each
    /// other over 0.3 s. When the driver's turn completes, the looping Common:005 sound started
    /// here is stopped and step 2 is scheduled after 1.2 s.
    /// </summary>
    protected void OnFinishStoryStep1()
    {
        mPlayer.gameObject.SetActive(true);
        Quaternion aRotation = Quaternion.LookRotation(mPlayerEndPosition.transform.position - mPlayer.transform.position);
        mPlayer.PlayAnimation("Walk", WrapMode.Loop, 0.1f, 0.9f);
        Common.PlaySoundEffect("Common:005", 0.0f, true);
        mPlayer.transform.rotation = aRotation;
        Common.PlaySoundEffect("P014:011", 0.0f);
        TweenParms aParms = new TweenParms();
        aParms.Prop("rotation", aRotation);
        aParms.Prop("position", mPlayerEndPosition.transform.position);
        aParms.Ease(EaseType.Linear);
        aParms.OnComplete(delegate()
        {
            mDriver.PlayAnimation("Walk", WrapMode.Loop, 0.1f, 0.9f);
            // These reuse the outer locals aRotation and aParms; the outer tween was created
            // before this callback runs, so reassigning them leaves it unaffected.
            aRotation = Quaternion.LookRotation(mDriver.transform.position - mPlayer.transform.position);
            aParms = new TweenParms();
            aParms.Prop("rotation", aRotation);
            aParms.Ease(EaseType.Linear);
            HOTween.To(mPlayer.transform, 0.3f, aParms);

            aRotation = Quaternion.LookRotation(mPlayer.transform.position - mDriver.transform.position);
            aParms = new TweenParms();
            aParms.Prop("rotation", aRotation);
            aParms.Ease(EaseType.Linear);
            aParms.OnComplete(delegate()
            {
                Common.StopSoundEffect("Common:005");
                Common.PlaySoundEffect("P014:010");
                
                mPlayer.PlayAnimation("Idle", WrapMode.Loop, 0.1f, 0.9f);
                mDriver.PlayAnimation("Happy", WrapMode.Loop, 0.1f, 0.9f);
                Invoke("OnFinishStoryStep2", 1.2f);
            });
            HOTween.To(mDriver.transform, 0.3f, aParms);
        });
        
        HOTween.To(mPlayer.transform, 3.0f, aParms);
    }

    protected void OnFinishStoryStep2()
    {
        mDriver.PlayAnimation("Idle", WrapMode.Loop, 0.1f, 0.9f);
        Common.PlaySoundEffect("P014:012");
        Moodbox.ShowMoodbox(mPlayer.gameObject, MoodType.moodGood);
        Invoke("OnFinishStoryStep3", 2.0f);
    }

    protected void OnFinishStoryStep3()
    {
        Common.PlaySoundEffect("P014:013", 3.0f);

        GameObject aBoxPoint = GameObject.Find("BoxPoint");
        // Parenting BoxPoint to the truck makes the placed boxes ride along when the truck drives
        // off.
        aBoxPoint.transform.parent = mTruck.transform;
        mDriver.PlayAnimation("Walk", WrapMode.Loop, 0.1f, 0.9f);
        Common.PlaySoundEffect("Common:005", 0.0f, true);
        TweenParms aParms = new TweenParms();
        // The driver follows the HOPath's points for 5 s, facing along the path.
        aParms.Prop("position", mDriverPath.MakePlugVector3Path().OrientToPath());
        aParms.OnComplete(delegate () 
        {
            // The driver object is destroyed here, so mDriver must not be used after this point.
            Destroy(mDriver.gameObject);
            mTruck.PlayAnimation("Open", WrapMode.Loop, 0.1f, 0.9f);
            mTruck.AnimationSpeed = 1;
            // The truck moves 10 units along its current forward vector over 8 s; step 4 fires 2 s
            // into that move.
            HOTween.To(mTruck.transform, 8.0f, "position", mTruck.transform.position + mTruck.transform.forward * 10.0f);
            ParticleControl.Generate(GameObject.Find("Truck/rearright"), Vector3.zero, "car_go")
                .Emit(10.0f);
            ParticleControl.Generate(GameObject.Find("Truck/rearleft"), Vector3.zero, "car_go")
                .Emit(10.0f);
            Invoke("OnFinishStoryStep4", 2.0f);
            Common.StopSoundEffect("Common:005");
        });
        HOTween.To(mDriver.transform, 5.0f, aParms);
    }

    protected void OnFinishStoryStep4()
    {
        CompleteGame();
    }

    protected bool OnTouchBoxBegin(DragObject sender)
    {
        // Flashes the current slot; only the current slot index counts, whichever box is grabbed.
        mBoxPlacedPoints[mCurrentPlacedNum].AddComponent<FlashObject>();
        // The box is made kinematic while held so physics doesn't fight the tweens, and
        // RigidbodyRecover is paused for the same span.
        sender.gameObject.GetComponent<Rigidbody>().isKinematic = true;
        RigidbodyRecover aBoxRecover = sender.gameObject.GetComponent<RigidbodyRecover>();
        aBoxRecover.Stop();
        
        // 3D射线检测
        Vector3 aPos = Vector3.zero;
        // Among hits on objects named DragObjectCollider, keeps the one nearest the camera.
        // Because the start value is Vector3.zero, a hit counts only if it is closer to the camera
        // than the world origin; with no such hit the box aims at the origin.
        Ray aRay = Camera.main.ScreenPointToRay((Vector3)UICamera.currentTouch.pos);
        foreach (RaycastHit aRayHit in Physics.RaycastAll(aRay))
        {
            if (aRayHit.transform.gameObject != gameObject && aRayHit.transform.gameObject.name == "DragObjectCollider")
            {
                if ((Camera.main.transform.position - aRayHit.point).magnitude < (Camera.main.transform.position - aPos).magnitude)
                {
                    aPos = aRayHit.point;
                }
            }
        }

        // Pulls the target 2 units back toward the camera so the box sits in front of the hit
        // surface.
        aPos += (Camera.main.transform.position - aPos).normalized * 2.0f;

        // Kills any running tweens on the box first, then eases it to the point and to identity
        // rotation over 0.15 s.
        HOTween.Kill(sender.transform);
        HOTween.To(sender.transform, 0.15f, "position", aPos);
        HOTween.To(sender.transform, 0.15f, "rotation", Quaternion.identity);

        Common.PlaySoundEffect("P014:006");
        return false;
    }

    protected bool OnTouchBoxEnd(DragObject sender)
    {
        // Undoes OnTouchBoxBegin: it stops the tweens, removes the slot flash, hands the box back
        // to physics and resumes RigidbodyRecover.
        HOTween.Kill(sender.transform);
        Destroy(mBoxPlacedPoints[mCurrentPlacedNum].GetComponent<FlashObject>());
        Rigidbody aBoxRigidBody = sender.gameObject.GetComponent<Rigidbody>();
        aBoxRigidBody.isKinematic = false;
        aBoxRigidBody.WakeUp();
        RigidbodyRecover aBoxRecover = sender.gameObject.GetComponent<RigidbodyRecover>();
        aBoxRecover.Play();

        return true;
    }

    protected bool OnBoxMoving(DragObject sender, Vector2 delta)
    {
        // The box is committed once WJUtils.QueryDistanceInScreen to the current slot drops below
        // 60.
        if (WJUtils.QueryDistanceInScreen(sender.gameObject, mBoxPlacedPoints[mCurrentPlacedNum]) < 60)
        {
            // Drops drag focus and strips the collider, recover and rigidbody, so the box stays in
            // its slot and can't be dragged again.
            sender.RemoveEventFocus();
            Destroy(mBoxPlacedPoints[mCurrentPlacedNum].GetComponent<FlashObject>());
            sender.gameObject.GetComponent<BoxCollider>().enabled = false;
            Destroy(sender.gameObject.GetComponent<RigidbodyRecover>());
            Destroy(sender.gameObject.GetComponent<Rigidbody>());

            HOTween.Kill(sender.transform);
            TweenParms aParms = new TweenParms();
            aParms.Prop("position", mBoxPlacedPoints[mCurrentPlacedNum].transform.position);
            aParms.Prop("rotation", mBoxPlacedPoints[mCurrentPlacedNum].transform.rotation);
            aParms.OnComplete(delegate()
            {
                Common.PlaySoundEffect("P014:008");
            });
            HOTween.To(sender.transform, 0.6f, aParms);

            // Advanced right after the snap so the next grab flashes the next slot; for example,
            // with 4 slots the fourth snap sets this to 4 and triggers completion.
            mCurrentPlacedNum++;
            if (mCurrentPlacedNum >= mBoxPlacedPoints.Count)
            {
                Common.PlaySoundEffect("Common:012", 0.6f);
                ParticleControl.Generate(GameObject.Find("ClearEffect"), Vector3.zero, "outfire")
                    .Emit(0.6f, 2.0f);
                // CompletePlace runs after 2.6 s, which leaves time for the clear effect.
                Invoke("CompletePlace", 2.6f);
            }
            return true;
        }
        return false;
    }

    protected void CompletePlace()
    {
        // The camera moves to CameraPos2, then the ending sequence starts with step 1.
        MoveCamera(Camera.main, null, mCameraPos2, delegate () 
        {
            OnFinishStoryStep1();
        }, 1.2f, 0.6f, 1.0f);
    }

    protected bool OnTouchInflatorRodBegin(DragObject sender)
    {
        // Each new touch resets the stroke state, so the pump speed comes only from this touch's
        // movement.
        mInflatorRodOffsetY = 0;
        mLastOffsetY = 0;
        // This guard keeps a second touch from stacking another repeating OnInflating.
        if (!IsInvoking("OnInflating"))
        {
            InvokeRepeating("OnInflating", 0.1f, 0.1f);
        }
        mFingerPrompt.HidePrompt();
        return false;
    }

    protected bool OnInflatorRodMoving(DragObject sender, Vector2 delta)
    {
        // aOffset becomes the doubled change in clamped position caused by this move. Example:
        // with a sum of 0.1, a move adding -0.2 gives a sum of -0.1, clamped to -0.05, a change of
        // -0.15 and an aOffset of -0.3.
        float aOffset = Mathf.Clamp(mInflatorRodOffsetY, -0.05f, 0.2f);
        mInflatorRodOffsetY += WJUtils.Pixel2Ngui(delta.y) / 130.0f;
        aOffset = Mathf.Clamp(mInflatorRodOffsetY, -0.05f, 0.2f) - aOffset;
        aOffset *= 2.0f;
        // 取最小值
        mLastOffsetY = Mathf.Min(aOffset, mLastOffsetY);
        HOTween.Kill(sender.transform);
        // The rod tweens to its clamped local y within -0.05 to 0.2, with x and z set to 0.
        HOTween.To(sender.transform, 0.15f, "localPosition", 
            new Vector3(0.0f, Mathf.Clamp(mInflatorRodOffsetY, -0.05f, 0.2f), 0.0f));
        if (!Common.IsPlaySoundEffect("P014:004"))
        {
            Common.PlaySoundEffect("P014:004");
        }
        return false;
    }

    protected bool OnTouchInflatorRodEnd(DragObject sender)
    {
        CancelInvoke("OnInflating");
        // Both speeds drop to 0, so the clips hold their current frame and the next pumping
        // continues from there.
        mTruck.AnimationSpeed = 0;
        mInflator.AnimationSpeed = 0;
        return false;
    }

    protected void OnInflating()
    {
        // The negated stroke becomes the truck speed, capped at 1. Continuing the example, -0.3
        // gives a truck speed of 0.3 and an inflator speed of 0.228, and mLastOffsetY decays to
        // -0.27, so the speed fades without new strokes.
        mTruck.AnimationSpeed = Mathf.Min(-mLastOffsetY, 1.0f);
        mInflator.AnimationSpeed = mTruck.AnimationSpeed * 0.76f;
        mLastOffsetY *= 0.9f;
    }

    protected void OnAnimationCompletedWithName(string name, Entity sender)
    {
        // Only the two pump clips matter here; finishing one ends pumping for that side.
        if (name == "Pump_right" || name == "Pump_left")
        {
            CancelInvoke("OnInflating");
            // The rod is returned and its collider turned off, so no pumping happens during the
            // transition.
            mInflatorRod.GetComponent<DragObject>().GoBack(true);
            mInflatorRod.GetComponent<BoxCollider>().enabled = false;
            // When the right side is done, the inflator moves to the left point; when the left is
            // done, it plays Connect_2 and leaves, which leads into box placing.
            if (mCurrentPlacePoint == PlacedPoint.right)
            {
                Common.PlaySoundEffect("Common:012");
                ParticleControl.Generate(GameObject.Find("Truck/right"), Vector3.zero, "daqi");
                Invoke("OnInflatorGotoLeft", 0.3f);
            }
            else
            {
                Common.PlaySoundEffect("Common:012");
                ParticleControl.Generate(GameObject.Find("Truck/left"), Vector3.zero, "daqi");
                mInflator.PlayAnimation("Connect_2", 0.1f, 0.9f);
                mInflator.AnimationSpeed = 1.0f;
                Invoke("OnInflatorLeave", 0.6f);
            }
        }
    }

    protected void OnInflatorLeave()
    {
        TweenParms aParms = new TweenParms();
        // Slides 5 units along local +x, then starts box placing and destroys the inflator, so
        // mInflator must not be used afterwards.
        aParms.Prop("localPosition", mInflator.transform.localPosition + new Vector3(5.0f, 0.0f, 0.0f));
        aParms.Ease(EaseType.Linear);
        aParms.OnComplete(delegate()
        {
            EnterPlaceBox();
            Destroy(mInflator.gameObject);
        });
        HOTween.To(mInflator.transform, 0.6f, aParms);
    }

    protected void OnInflatorGotoLeft()
    {
        // This is set before the tween so that QueryCurPlacePos and the pump clip choice switch to
        // the left side.
        mCurrentPlacePoint = PlacedPoint.left;
        mInflator.PlayAnimation("Connect_2", 0.1f, 0.9f);
        mInflator.AnimationSpeed = 1.0f;
        TweenParms aParms = new TweenParms();
        // The 0.8 s delay lets Connect_2 play before the inflator moves.
        aParms.Delay(0.8f);
        aParms.Prop("rotation", QueryCurPlacePos().transform.rotation);
        aParms.Prop("position", QueryCurPlacePos().transform.position);
        aParms.Ease(EaseType.Linear);
        aParms.OnComplete(delegate()
        {
            Common.PlaySoundEffect("P014:003");
            mInflator.PlayAnimation("Connect_1", 0.1f, 0.9f);
            mInflator.AnimationSpeed = 1.0f;
            MoveCamera(Camera.main, null, mCameraPosLeft, delegate()
            {
                // This repeats the docking setup from OnInflatorMoving, using the left camera
                // position; a change to one should be matched in the other.
                mInflatorRod.GetComponent<BoxCollider>().enabled = true;
                mTruck.PlayAnimation(mCurrentPlacePoint == PlacedPoint.right ? "Pump_right" : "Pump_left", 0.1f, 0.9f);
                mInflator.PlayAnimation("Gas", 0.1f, 0.9f);
                mInflator.AnimationSpeed = 0;
                mTruck.AnimationSpeed = 0;
                mFingerPrompt.ShowPrompt(GameObject.Find("InflatorPromptPos"), 0.6f, new Vector3(30.0f, 90.0f));
            }, 0.6f, 0.1f, 0.0f);
        });
        HOTween.To(mInflator.transform, 0.4f, aParms);
    }

    protected bool OnTouchInflatorBegin(DragObject sender)
    {
        Common.PlaySoundEffect("Common:004");
        // Shows the 3D arrow at the current target point while the inflator is held.
        mArrowPrompt3D.Show(QueryCurPlacePos());
        
        return false;
    }

    protected bool OnDragInflatorStart(DragObject sender)
    {
        // The drag collider is on only while the inflator is being moved; OnInflatorMoving and
        // OnTouchInflatorEnd switch it off.
        mInflatorDragCollider.SetActive(true);
        return false;
    }

    protected bool OnInflatorMoving(DragObject sender, Vector2 delta)
    {
        // Uses the same threshold of 60 as the boxes; on success the inflator first rotates to the
        // point, then moves there, each over 0.3 s.
        if (WJUtils.QueryDistanceInScreen(sender.gameObject, QueryCurPlacePos()) < 60)
        {
            sender.RemoveEventFocus();
            mArrowPrompt3D.Hide();
            mInflatorDragCollider.SetActive(false);
            // The collider is turned off so the docked inflator can't be dragged again.
            mInflator.GetComponent<BoxCollider>().enabled = false;

            HOTween.Kill(mInflator.transform);
            TweenParms aParms = new TweenParms();
            aParms.Prop("rotation", QueryCurPlacePos().transform.rotation);
            aParms.Ease(EaseType.Linear);
            aParms.OnComplete(delegate()
            {
                TweenParms aParms1 = new TweenParms();
                aParms1.Prop("position", QueryCurPlacePos().transform.position);
                aParms1.Ease(EaseType.Linear);
                aParms1.OnComplete(delegate()
                {
                    mInflator.PlayAnimation("Connect_1", 0.1f, 0.9f);
                    mInflator.AnimationSpeed = 1.0f;
                    Common.PlaySoundEffect("P014:003");
                    MoveCamera(Camera.main, null, mCameraPosRight, delegate()
                    {
                        // Pumping becomes possible only here: the rod collider turns on, and the
                        // pump clip chosen by side stays frozen at speed 0 until strokes raise it.
                        mInflatorRod.GetComponent<BoxCollider>().enabled = true;
                        mTruck.PlayAnimation(mCurrentPlacePoint == PlacedPoint.right ? "Pump_right" : "Pump_left", 0.1f, 0.9f);
                        mInflator.PlayAnimation("Gas", 0.1f, 0.9f);
                        mInflator.AnimationSpeed = 0;
                        mTruck.AnimationSpeed = 0;
                        mFingerPrompt.ShowPrompt(GameObject.Find("InflatorPromptPos"), 0.6f, new Vector3(30.0f, 90.0f));
                    }, 0.8f, 0.1f, 0.0f);
                });
                HOTween.To(mInflator.transform, 0.3f, aParms1);
            });
            HOTween.To(mInflator.transform, 0.3f, aParms);
        }
        return false;
    }

    protected bool OnTouchInflatorEnd(DragObject sender)
    {
        mArrowPrompt3D.Hide();
        mInflatorDragCollider.SetActive(false);
        return false;
    }

    protected override PageNumber GetPageNum()
    {
        return PageNumber.P014;
    }
}
