/*
 * Makes an object draggable through NGUI press and drag messages for one touch at a time, where
 * mTouchID holds the owning touch and int.MinValue means none. On press it saves the local
 * transform, raises widget depth and plays a touch tween. Drags move UI objects by pixel-scaled
 * deltas and 3D objects by how far the touch's hit point moves on DragObjectCollider surfaces. On
 * release it tweens back to the saved transform. OnTouchBegin, OnTouchEnd and OnMoving handlers
 * can return true to replace the default step, and follow mode routes movement through an offset
 * that Update eases in.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class DragObject : MonoBehaviour
{
    /// <summary>
    /// These offsets are relative: DoTouchToolEffect adds them to the current local transform, and
    /// GoBack later undoes them.
    /// </summary>
    public Vector3 TouchEffectPositionBy = new Vector3(0.0f, 20.0f, 0.0f);
    public Vector3 TouchEffectScaleBy = new Vector3(0.1f, 0.1f, 0.0f);
    public Vector3 TouchEffectRotationBy = new Vector3(0.0f, 0.0f, 15.0f);
    public float EffectDuration = 0.3f;
    public bool NoTouchEffect = false;
    public EaseType TouchEffectEaseType;
    public int TouchIncreaseZorder = 1;
    public int Tag;
    public bool IsSmoothMove = false;
    public bool CanDragMove = true;

    protected Vector3 mStartPos;
    protected Quaternion mStartRotation;
    protected Vector3 mStartScale;

    protected int mTouchID;
    /// <summary>
    /// False while a GoBack tween runs; drags are refused until OnToolGoback sets it again.
    /// </summary>
    protected bool mIsGobackEnd;

    /// <summary>
    /// Last touch hit point on a DragObjectCollider surface; 3D drags move by the change from this
    /// point.
    /// </summary>
    protected Vector3 mDrag3DObjectLastPosInWorld = Vector3.zero;
    /// <summary>
    /// World units the object moves per unit of hit-point movement, set at press and again at drag
    /// start.
    /// </summary>
    protected float mScaleFactor = 0.0f;

    // for all follow
    protected float mFollowFactor = 0.1f;
    /// <summary>
    /// mCanFollowed is true only from drag start until drag end or GoBack, and mIsFollowed is set
    /// by EnableFollow; Update follows only when both are true.
    /// </summary>
    protected bool mCanFollowed = false;
    protected bool mIsFollowed = false;
    /// <summary>
    /// Movement still owed to the object; Update pays out a fraction of it each frame.
    /// </summary>
    protected Vector3 mFollowOffset = Vector3.zero;
    protected float mFollowFactorIncrement = 0.0f;

    // for smooth move
    protected Vector3 mRealPosition = Vector3.zero;

    // sender
    public delegate bool EventTouchBegin(DragObject sender);
    /// <summary>
    /// A handler returning true suppresses the press tween.
    /// </summary>
    public event EventTouchBegin OnTouchBegin;

    public delegate bool EventTouchEnd(DragObject sender);
    /// <summary>
    /// A handler returning true leaves the object where it is instead of calling GoBack.
    /// </summary>
    public event EventTouchEnd OnTouchEnd;

    public delegate bool EventMoveBegin(DragObject sender);
    public event EventMoveBegin OnMoveBegin;

    public delegate bool EventMoveEnd(DragObject sender);
    public event EventMoveEnd OnMoveEnd;

    public delegate bool EventMoving(DragObject sender, Vector2 delta);
    /// <summary>
    /// A handler returning true consumes the drag step, so the object does not move.
    /// </summary>
    public event EventMoving OnMoving;

    public delegate bool EventGoBack(DragObject sender);
    public event EventGoBack OnGoBack;

    public delegate bool EventClick(DragObject sender);
    public event EventClick OnClick;

    public Vector3 StartPos
    {
        get { return mStartPos; }
        set { mStartPos = value; }
    }

    public Quaternion StartRotation
    {
        get { return mStartRotation; }
        set { mStartRotation = value; }
    }

    public Vector3 StartScale
    {
        get { return mStartScale; }
        set { mStartScale = value; }
    }

    void Awake()
    {
        mIsGobackEnd = true;
        mTouchID = int.MinValue;
        mStartPos = Vector3.zero;
        mStartRotation = new Quaternion(0.0f, 0.0f, 0.0f, 0.0f);
        mStartScale = Vector3.one;

        // Objects under an NGUI UIRoot get a collider sized to their widgets; other objects get a
        // trigger MeshCollider.
        if (NGUITools.FindInParents<UIRoot>(transform.parent))
        {
            if (gameObject.GetComponent<Collider>() == null)
            {
                NGUITools.AddWidgetCollider(gameObject);
            }
        }
        else
        {
            if (gameObject.GetComponent<Collider>() == null)
            {
                var meshCollider = gameObject.AddComponent<MeshCollider>();
                meshCollider.isTrigger = true;
            }
        }

        SuperAwake();
    }

    protected virtual void SuperAwake()
    {

    }

    void Update()
    {
        if (mCanFollowed && mIsFollowed)
        {
            // The per-frame fraction grows by followFactorIncrement per second and is capped at 1.
            mFollowFactor = Mathf.Min(1.0f, mFollowFactor + mFollowFactorIncrement * Time.deltaTime);
            // With 100 owed and a factor of 0.1, successive frames move 10, 9 and 8.1, approaching
            // the target without reaching it unless the factor reaches 1.
            Vector3 delta = (mFollowOffset * mFollowFactor);
            mFollowOffset -= delta;
            UIRoot uiroot = NGUITools.FindInParents<UIRoot>(transform.parent);

            if (uiroot != null)
            {
                transform.localPosition += delta;
            }
            else
            {
                transform.position += delta;
            }
        }
    }

    /// <summary>
    /// OnComplete callback of the GoBack tween: lowers depth by the amount added on press and
    /// allows drags again.
    /// </summary>
    protected void OnToolGoback()
    {
        IncreaseZorder(gameObject, false);
        mIsGobackEnd = true;
        OnNotifyGoBack();
    }

    void OnPress(bool isPressed)
    {
        // A disabled component still receives NGUI messages, so it drops the touch instead of
        // reacting.
        if (!enabled)
        {
            RemoveEventFocus();
            return;
        }

        // A press is taken only while no touch is owned, and a release counts only from that same
        // touch.
        if (mTouchID == int.MinValue && isPressed)
        {
            mTouchID = UICamera.currentTouchID;
            // Finishing and killing any running tween first makes the saved start transform the
            // settled pose, not a mid-tween one.
            HOTween.Complete(gameObject.transform);
            HOTween.Kill(gameObject.transform);
            SaveCurrentTransform();
            IncreaseZorder(gameObject, true);
            OnNotityPress(isPressed);
        }
        else if (mTouchID == UICamera.currentTouchID && !isPressed)
        {
            // With smooth move, the running 0.15 s position tween is stopped where it is rather
            // than jumped to its end.
            if (!IsSmoothMove)
            {
                HOTween.Complete(gameObject.transform);
            }

            HOTween.Kill(gameObject.transform);
            OnNotityPress(isPressed);
            // OnNotifyClick runs on every release from the owning touch and does its own hit test.
            OnNotifyClick();
            mTouchID = int.MinValue;
        }
    }

    void OnDragStart()
    {
        if (mTouchID != UICamera.currentTouchID)
        {
            return;
        }

        if (!enabled)
        {
            RemoveEventFocus();
            return;
        }

        // A drag that begins while the object is still returning is ignored; OnDrag then drops the
        // touch.
        if (mIsGobackEnd)
        {
            HOTween.Complete(gameObject.transform);
            HOTween.Kill(gameObject.transform);

            mCanFollowed = true;
            OnNotifyDragStart();
        }
    }

    void OnDrag(Vector2 delta)
    {
        if (mTouchID != UICamera.currentTouchID)
        {
            return;
        }

        if (!enabled || !mIsGobackEnd)
        {
            RemoveEventFocus();
            return;
        }

        UIRoot uiParent = NGUITools.FindInParents<UIRoot>(transform.parent);

        if (uiParent != null)
        {
            // pixelSizeAdjustment turns screen pixels into UIRoot units: with a value of 2, a 10
            // pixel drag moves 20 units.
            OnNotifyDrag(delta * uiParent.pixelSizeAdjustment);
        }
        else
        {
            // 3D objects use the root above the UI camera only to scale the delta passed to
            // OnMoving; their movement comes from raycasts.
            uiParent = NGUITools.FindInParents<UIRoot>(UICamera.mainCamera.gameObject);
            OnNotifyDrag(delta * uiParent.pixelSizeAdjustment, false);
        }
    }

    void OnDragEnd()
    {
        if (mTouchID != UICamera.currentTouchID)
        {
            return;
        }

        if (!enabled || !mIsGobackEnd)
        {
            RemoveEventFocus();
            return;
        }

        OnNotifyDragEnd();
        mCanFollowed = false;
    }

    protected virtual void OnNotityPress(bool isPressed)
    {
        if (isPressed)
        {
            mCanFollowed = false;
            mFollowOffset = Vector3.zero;

            if (NGUITools.FindInParents<UIRoot>(transform.parent) == null)
            {
                // This call also records the touch's first surface hit as the baseline for 3D
                // drags.
                mScaleFactor = CalcGameObjectScaleFactorIn3D();
            }

            if (OnTouchBegin == null || !OnTouchBegin(this))
            {
                if (!NoTouchEffect)
                {
                    DoTouchToolEffect();
                }
            }
        }
        else
        {
            if (OnTouchEnd == null || !OnTouchEnd(this))
            {
                GoBack();
            }
        }
    }

    protected virtual void OnNotifyDragStart()
    {
        if (NGUITools.FindInParents<UIRoot>(transform.parent) == null)
        {
            // Recomputed because the touch may have moved since the press.
            mScaleFactor = CalcGameObjectScaleFactorIn3D();
        }

        if (OnMoveBegin != null)
        {
            OnMoveBegin(this);
        }

        if (IsSmoothMove)
        {
            // Smooth move tracks its own target position, because transform.position lags behind
            // the tween.
            mRealPosition = gameObject.transform.position;
        }
    }

    protected virtual void OnNotifyDrag(Vector2 delta, bool is2D = true)
    {
        if (OnMoving != null && OnMoving(this, delta))
        {
            return;
        }

        if (!CanDragMove)
        {
            return;
        }

        if (mIsFollowed)
        {
            if (is2D)
            {
                // In follow mode, deltas only add to the owed offset, and Update applies it.
                mFollowOffset += (Vector3)delta;
            }
            else
            {
                bool isHit;
                Vector3 result = CalculateTouchPointInWorld(out isHit);

                // A touch that misses every DragObjectCollider surface moves nothing and keeps the
                // old baseline, so the next hit is measured from the last hit point.
                if (isHit)
                {
                    mFollowOffset += (result - mDrag3DObjectLastPosInWorld) * mScaleFactor;
                    mDrag3DObjectLastPosInWorld = result;
                }
            }
        }
        else
        {
            if (is2D)
            {
                transform.localPosition += (Vector3)delta;
            }
            else
            {
                bool isHit;
                Vector3 result = CalculateTouchPointInWorld(out isHit);

                if (isHit)
                {
                    if (IsSmoothMove)
                    {
                        // Each step extends the target and restarts a 0.15 s tween toward it, so
                        // the object trails the finger.
                        mRealPosition += (result - mDrag3DObjectLastPosInWorld) * mScaleFactor;
                        mDrag3DObjectLastPosInWorld = result;
                        HOTween.Kill(transform);
                        HOTween.To(transform, 0.15f, "position", mRealPosition);
                    }
                    else
                    {
                        // With mScaleFactor 0.5, a 2 unit shift of the surface hit moves the
                        // object 1 unit.
                        transform.position += (result - mDrag3DObjectLastPosInWorld) * mScaleFactor;
                        mDrag3DObjectLastPosInWorld = result;
                    }
                }
            }
        }
    }

    protected virtual void OnNotifyDragEnd()
    {
        if (OnMoveEnd != null)
        {
            OnMoveEnd(this);
        }
    }

    protected virtual void OnNotifyClick()
    {
        UIRoot uiParent = NGUITools.FindInParents<UIRoot>(transform.parent);

        if (uiParent != null)
        {
            // A click counts only when WJUtils.IsScreenPointHitGameObject returns true for the
            // release position, checked with the UI camera for NGUI objects and with Camera.main
            // otherwise.
            if (!WJUtils.IsScreenPointHitGameObject(UICamera.currentTouch.pos, gameObject, UICamera.mainCamera, true))
            {
                return;
            }
        }
        else
        {
            if (!WJUtils.IsScreenPointHitGameObject(UICamera.currentTouch.pos, gameObject, Camera.main, true))
            {
                return;
            }
        }

        if (OnClick != null)
        {
            OnClick(this);
        }
    }

    protected virtual void OnNotifyGoBack()
    {
        if (OnGoBack != null)
        {
            OnGoBack(this);
        }
    }

    public void GoBack(bool isRemoveEf = true)
    {
        GoBack(EffectDuration, 0, isRemoveEf);
    }

    public void GoBack(float duration, float delay, bool isRemoveEf = true)
    {
        mCanFollowed = false;

        TweenParms parms = new TweenParms();
        parms.Prop("localPosition", mStartPos);
        parms.Prop("localRotation", mStartRotation);
        parms.Prop("localScale", mStartScale);
        parms.OnComplete(OnToolGoback);
        parms.Delay(delay);
        HOTween.Complete(gameObject.transform);
        HOTween.Kill(gameObject.transform);
        HOTween.To(gameObject.transform, duration, parms);
        // Cleared after the tween starts and set again by OnToolGoback when it completes, so drags
        // are refused for the delay plus the duration.
        mIsGobackEnd = false;

        if (isRemoveEf)
        {
            RemoveEventFocus();
        }
    }

    public void RemoveSelf(Vector3 offset)
    {
        RemoveEventFocus();
        // Once disabled, later NGUI messages take the disabled path, which only drops focus.
        enabled = false;
        TweenParms parms = new TweenParms();
        parms.Prop("localPosition", gameObject.transform.localPosition + offset);
        parms.Ease(EaseType.Linear);
        HOTween.To(gameObject.transform, EffectDuration, parms);
        WJNGUITools.FadeOutChildren(gameObject, EffectDuration, false, true);
        Destroy(gameObject, EffectDuration);
    }

    public void RemoveSelf()
    {
        RemoveSelf(Vector3.zero);
    }

    public void OccupyEventFocus()
    {
        if (UICamera.currentTouch != null)
        {
            // OnPress(true) claims the object only when no touch is owned yet, saving the
            // transform and raising depth as a real press would.
            OnPress(true);
            // Zeroed deltas and dragStarted set to false make NGUI treat the touch as a fresh
            // press on this object, so later drags are sent here.
            UICamera.currentTouch.totalDelta = Vector2.zero;
            UICamera.currentTouch.delta = Vector2.zero;
            UICamera.currentTouch.dragStarted = false;
            UICamera.currentTouch.touchBegan = false;
            UICamera.currentTouch.pressStarted = true;
            UICamera.currentTouch.pressed = gameObject;
            UICamera.currentTouch.dragged = gameObject;
            UICamera.currentTouch.current = gameObject;
            UICamera.currentTouch.last = gameObject;
        }
    }

    public void OccupyEventFocus(int touchID)
    {
        // Setting currentTouchID first makes OnPress record this id as the owner.
        UICamera.currentTouchID = touchID;
        UICamera.MouseOrTouch mot = UICamera.GetTouch(touchID);

        if (mot != null)
        {
            OnPress(true);
            mot.totalDelta = Vector2.zero;
            mot.delta = Vector2.zero;
            mot.dragStarted = false;
            mot.touchBegan = false;
            mot.pressStarted = true;
            mot.pressed = gameObject;
            mot.dragged = gameObject;
            mot.current = gameObject;
            mot.last = gameObject;
        }
    }

    public int RemoveEventFocus()
    {
        UICamera.MouseOrTouch mot = UICamera.currentTouch;
       
        // When currentTouch is null, the owned touch is looked up by its stored id.
        if (mot == null && mTouchID != int.MinValue)
        {
            mot = UICamera.GetTouch(mTouchID);
        }

        if (mot != null)
        {
            mot.dragStarted = false;
            // Clearing the touch's targets detaches this object from that touch's later press and
            // drag handling.
            mot.pressed = null;
            mot.dragged = null;
            mot.current = null;
        }
        
        int ID = mTouchID;
        mTouchID = int.MinValue;
        return ID;
    }

    public void IncrementFollowOffset(Vector3 offset)
    {
        mFollowOffset += offset;
    }

    /// <summary>
    /// followFactor is the fraction of the owed offset applied per frame, from 0 to 1; the
    /// increment raises it each second.
    /// </summary>
    public void EnableFollow(float followFactor = 0.1f, float followFactorIncrement = 0.0f)
    {
        mIsFollowed = true;
        mFollowFactor = followFactor;
        mFollowFactorIncrement = followFactorIncrement;
    }

    public bool IsFollowing()
    {
        return mIsFollowed;
    }

    public void DisableFollow(bool clearOffset = true)
    {
        mIsFollowed = false;
        
        if (clearOffset)
        {
            mFollowOffset = Vector3.zero;
        }
    }

    public void SaveCurrentTransform()
    {
        mStartPos = gameObject.transform.localPosition;
        mStartRotation = gameObject.transform.localRotation;
        mStartScale = gameObject.transform.localScale;
    }

    public void IncreaseZorder(GameObject go, bool isPositive)
    {
        UIWidget widget = go.GetComponent<UIWidget>();

        if (widget != null)
        {
            // Press adds and return subtracts the same amount: a depth of 5 with
            // TouchIncreaseZorder 1 becomes 6 while held and 5 again after the return.
            widget.depth += isPositive ? TouchIncreaseZorder : -TouchIncreaseZorder;
        }

        for (int i = 0; i < go.transform.childCount; ++i)
        {
            IncreaseZorder(go.transform.GetChild(i).gameObject, isPositive);
        }
    }

    public bool IsGoback()
    {
        return mIsGobackEnd;
    }

    public Vector3 CalcHitPosInWorld()
    {
        Camera camera;
        Vector3 result = Vector3.zero;

        if (NGUITools.FindInParents<UIRoot>(transform.parent) == null)
        {
            camera = Camera.main;
        }
        else
        {
            camera = UICamera.mainCamera;
        }

        Ray ray = camera.ScreenPointToRay(UICamera.currentTouch.pos);
        RaycastHit hit;

        if (Physics.Raycast(ray, out hit))
        {
            result = hit.point;
        }

        return result;
    }

    protected float CalcGameObjectScaleFactorIn3D()
    {
        bool isHit;
        float result = 0.0f;
        mDrag3DObjectLastPosInWorld = CalculateTouchPointInWorld(out isHit);

        if (isHit)
        {
            Vector3 cameraPos = Camera.main.gameObject.transform.position;
            // Ratio of the camera-to-object distance over the camera-to-surface distance, capped
            // at 1: an object 5 away with a surface hit 10 away gives 0.5.
            result = (gameObject.transform.position - cameraPos).magnitude / (cameraPos - mDrag3DObjectLastPosInWorld).magnitude;
            result = Mathf.Min(1.0f, result);
        }

        // Returns 0 when the touch hits no DragObjectCollider surface, so a 3D drag started there
        // does not move the object.
        return result;
    }

    protected void DoTouchToolEffect()
    {
        TweenParms parms = new TweenParms();
        parms.Prop("localPosition", TouchEffectPositionBy, true);
        parms.Prop("localRotation", TouchEffectRotationBy, true);
        parms.Prop("localScale", TouchEffectScaleBy, true);
        parms.Ease(TouchEffectEaseType);
        // Relative tweens over half of EffectDuration; GoBack later restores the saved transform.
        HOTween.To(gameObject.transform, EffectDuration / 2, parms);
    }

    protected Vector3 CalculateTouchPointInWorld(out bool isHit)
    {
        Vector3 result = Vector3.zero;
        Ray ray = Camera.main.ScreenPointToRay(UICamera.currentTouch.pos);
        // RaycastAll returns hits in no set order, so the loop keeps the hit closest to the
        // camera.
        RaycastHit[] hitArray = Physics.RaycastAll(ray);

        isHit = false;
        for (int i = 0; i < hitArray.Length; ++i)
        {
            RaycastHit hit = hitArray[i];

            if (hit.transform.gameObject != gameObject)
            {
                if (hit.transform.gameObject.name == "DragObjectCollider" || hit.transform.gameObject.layer == LayerMask.NameToLayer("DragObjectCollider"))
                {
                    Debug.DrawLine(ray.origin, hit.point, Color.blue, 1.0f);

                    if (isHit)
                    {
                        if ((Camera.main.transform.position - hit.point).magnitude < (Camera.main.transform.position - result).magnitude)
                        {
                            result = hit.point;
                        }
                    }
                    else
                    {
                        result = hit.point;
                    }

                    isHit = true;
                }
            }
        }

        Debug.DrawLine(ray.origin, result, Color.red, 1.0f);
        // Returns Vector3.zero with isHit false when no hit qualifies.
        return result;
    }
}
