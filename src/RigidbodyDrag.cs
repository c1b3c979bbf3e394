/*
 * Lets a touch drag a physics object through a joint. On press it makes a helper object with its
 * own DragObject, a kinematic rigidbody and a spring or fixed joint tied to this object's
 * rigidbody. It then passes the event focus to the helper and moves this object and its children
 * onto the NGUI layer. Update raises OnJointMoving each frame while the helper exists. A touch end
 * or a hard collision calls RemoveJoint, which restores the saved layers and destroys the helper.
 */
using UnityEngine;
using System.Collections.Generic;

public class RigidbodyDrag : DragObject
{
    public delegate void EventJoint(RigidbodyDrag rbd);
    
    protected DragObject mTargetDrag;
    protected Rigidbody mTargetRigidbody;
    protected int mLastLayer;
    protected Dictionary<GameObject, int> mLastLayers = new Dictionary<GameObject, int>();

    #region 变量
    public bool IsAutoBroken = false;
    public float JointSpring = 100f;
    public float Damper = 1f;
    public float CloseDistane = 1f;
    public bool IsCloseToCam = true;
    public float MaxPressure = 12f;
    public bool IsSprJoint = true; //如果是false那么是FixJoint
    #endregion
    
    #region 事件

    public event EventJoint OnJointMoving;
    public event EventJoint OnJointTouchEnd;
    public event EventJoint OnJointBroken;
    public event EventJoint OnJointTouchBegin;

    #endregion

    #region 接口

    void Update()
    {
        if (mTargetDrag != null && this.OnJointMoving != null)
        {
            OnJointMoving(this);
        }
    }
    /// <summary>
    /// 碰到一定力度自动分离关节
    /// </summary>
    /// <param name="collisionInfo"></param>
    void OnCollisionStay(Collision collisionInfo)
    {
        if (mTargetDrag == null)
        {
            return;
        }
        
        // Breaks the joint on any moving contact with a body that has no rigidbody when
        // IsAutoBroken is set. It also breaks on any contact faster than MaxPressure, for example
        // a relative speed of 13 against the default 12, even when IsAutoBroken is off.
        if ((IsAutoBroken && collisionInfo.rigidbody == null && collisionInfo.relativeVelocity.magnitude > 0) ||
            collisionInfo.relativeVelocity.magnitude > MaxPressure)
        {
            RemoveJoint();
            if (this.OnJointBroken != null)
            {
                OnJointBroken(this);
            }
        }
    }


    #endregion

    #region 实现

    protected override void SuperAwake()
    {
        base.SuperAwake();
        mLastLayer = gameObject.layer;
    }

    protected override void OnNotityPress(bool isPressed)
    {
        base.OnNotityPress(isPressed);
        // mTargetDrag doubles as the joint-active flag, so a second press during a drag does
        // nothing here.
        if (isPressed && mTargetDrag == null)
        {
            // The rigidbody is added on the first press and reused afterwards, and drag and
            // angular drag are reset from Damper on each press.
            Rigidbody rd = gameObject.GetComponent<Rigidbody>();
            if (rd == null)
            {
                rd = gameObject.AddComponent<Rigidbody>();
                rd.interpolation = RigidbodyInterpolation.Interpolate; //物体插值类型 插值--平滑抖动
            }
            rd.drag = Damper;
            rd.angularDrag = Damper;

            GameObject targetGo = new GameObject();
            SpringJoint spr = null;
            // p becomes the point where the touch ray hits this object, or this object's pivot if
            // the ray misses it. closestP becomes the hit on a DragObjectCollider that is nearest
            // the camera.
            RaycastHit[] hits = Physics.RaycastAll(Camera.main.ScreenPointToRay((Vector3)UICamera.currentTouch.pos));
            Vector3 p = gameObject.transform.position;
            // Starting at float.MaxValue makes the first qualifying hit count as closer. If
            // nothing qualifies, the later check against CloseDistane fails and p is kept.
            Vector3 closestP = Vector3.one * float.MaxValue;
            for (int i = 0; i < hits.Length; i++)
            {
                if (hits[i].transform == gameObject.transform)
                {
                    p = hits[i].point;
                }
                else if (hits[i].collider.name == "DragObjectCollider" || hits[i].collider.gameObject.layer == LayerMask.NameToLayer("DragObjectCollider"))
                {
                    if ((Camera.main.transform.position - hits[i].point).magnitude < (Camera.main.transform.position - closestP).magnitude )
                    {
                        closestP = hits[i].point;
                    }
                }
            }
            mTargetDrag = targetGo.AddComponent<DragObject>();
            mTargetDrag.transform.position = p;
            Destroy(mTargetDrag.gameObject.GetComponent<Collider>());
            mTargetDrag.NoTouchEffect = true;
            mTargetDrag.IsSmoothMove = true;
            mTargetDrag.OnTouchEnd += OnTouchJointEnd;

            mTargetRigidbody = targetGo.AddComponent<Rigidbody>();
            mTargetRigidbody.isKinematic = true;
            if (IsSprJoint)
            {
                spr = targetGo.AddComponent<SpringJoint>();
                spr.connectedBody = rd;
                spr.spring = JointSpring;
                spr.maxDistance = 0f;
            }
            else
            {
                FixedJoint fj = targetGo.AddComponent<FixedJoint>();
                fj.connectedBody = rd;
            }

            SetLayer(gameObject, LayerMask.NameToLayer("NGUI"));

            // Keeps the grab point CloseDistane away from the drag surface, on the camera side.
            // With closestP (0,0,0), the camera at (0,0,-10), p at (0,0,-0.5) and a distance of 1,
            // p becomes (0,0,-1).
            if (IsCloseToCam)
            {
                if ((p - closestP).magnitude < CloseDistane)
                {
                    p = closestP + (Camera.main.transform.position - closestP).normalized * CloseDistane;
                }
            }
            else
            {
                // Otherwise p is pulled to within CloseDistane of the camera: with the camera at
                // the origin, p at (0,0,5) and a distance of 1, p becomes (0,0,1).
                if ((p - Camera.main.transform.position).magnitude > CloseDistane)
                {
                    p = Camera.main.transform.position + (p - Camera.main.transform.position).normalized * CloseDistane;
                }
            }
            mTargetDrag.transform.position = p;

            // The event focus this object gives up is passed on to the helper for the rest of the
            // touch.
            mTargetDrag.OccupyEventFocus(RemoveEventFocus());

            if (OnJointTouchBegin != null)
            {
                OnJointTouchBegin(this);
            }
        }
    }

    protected void SetLayer(GameObject go, int layerId)
    {
        // Each object's own layer is kept for RemoveJoint to put back.
        mLastLayers[go] = go.layer;
        go.layer = layerId;
        for (int i = 0; i < go.transform.childCount; i++)
        {
            SetLayer(go.transform.GetChild(i).gameObject, layerId);
        }
    }

    /// <summary>
    /// Does nothing once mTargetDrag is null. Destroying the helper also removes its joint and
    /// kinematic body, while this object's rigidbody stays.
    /// </summary>
    public void RemoveJoint()
    {
        if (mTargetDrag != null)
        {
            mTargetDrag.RemoveEventFocus();
            foreach (KeyValuePair<GameObject, int> last in mLastLayers)
            {
                last.Key.layer = last.Value;
            }
            Destroy(mTargetDrag.gameObject);
            mTargetDrag = null;
        }
    }

    /// <summary>
    /// Handles the helper's touch end: it drops the joint, then raises OnJointTouchEnd, and always
    /// returns true.
    /// </summary>
    protected bool OnTouchJointEnd(DragObject sender)
    {
        RemoveJoint();
        if (this.OnJointTouchEnd != null)
        {
            OnJointTouchEnd(this);
        }
        return true;
    }

    #endregion
}
