/*
 * Extends DragObject with trigger points for proximity and hit tests against other objects, in
 * NGUI screen units or world units. Start uses the object and its direct children as trigger
 * points when none are assigned, then calls the SuperStart hook. Press and go-back handlers add a
 * sound, a sprite swap with alpha fade and an optional tween to the touch point on top of the base
 * behaviour.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;
using Holoville.HOTween.Core;
using Holoville.HOTween.Core.Easing;

public class DragItem : DragObject
{
    public List<GameObject> TriggerPoints = new List<GameObject>();
    public bool IsAutoMoveToCenter;
    public string TouchSpriteName = string.Empty;
    public float TouchSpriteAlpha = 1.0f;
    public string GobackSpriteName = string.Empty;
    public float GobackSpriteAlpha = 1.0f;
    public string TouchBeginSoundID = string.Empty;

    void Start()
    {
        // 如果没有触发点，就自己做触发点
        if (TriggerPoints.Count == 0)
        {
            TriggerPoints.Add(gameObject);
            // Only direct children are added, not deeper descendants.
            for (int i = 0; i < gameObject.transform.childCount; i++)
            {
                TriggerPoints.Add(gameObject.transform.GetChild(i).gameObject);
            }
        }

        SuperStart();
    }

    protected virtual void SuperStart()
    {

    }

    /// <summary>
    /// 根据屏幕坐标，返回与物体的最小触发点距离
    /// </summary>
    public float CalcDistanceByScreenCoord(GameObject target)
    {
        // Returned unchanged when the list is empty; otherwise the loop keeps the smallest
        // trigger-to-target distance.
        float dist = 9999999.0f;
        for (int i = 0; i < TriggerPoints.Count; i++)
        {
            dist = Mathf.Min(dist, (QueryScreenPos(TriggerPoints[i]) - QueryScreenPos(target)).magnitude);
        }
        return dist;
    }

    /// <summary>
    /// 根据屏幕坐标，判断是否有触发点进入目标物体的检测半径
    /// </summary>
    public bool IsTriggerPointsInCircularRegionByScreenCoord(GameObject target, float detectionRadius)
    {
        bool isHit = false;
        for (int i = 0; i < TriggerPoints.Count; i++)
        {
            // Strict less-than, so a point exactly on the radius misses; the loop stops at the
            // first hit.
            if ((QueryScreenPos(TriggerPoints[i]) - QueryScreenPos(target)).magnitude < detectionRadius)
            {
                isHit = true;
                break;
            }
        }
        return isHit;
    }

    /// <summary>
    /// 根据世界坐标，判断是否有触发点进入目标物体的检测半径
    /// </summary>
    public bool IsTriggerPointsInCircularRegionByWorldCoord(GameObject target, float detectionRadius)
    {
        bool isHit = false;
        for (int i = 0; i < TriggerPoints.Count; i++)
        {
            // Same test in world units, with no camera involved.
            if ((TriggerPoints[i].transform.position - target.transform.position).magnitude < detectionRadius)
            {
                isHit = true;
                break;
            }
        }
        return isHit;
    }

    /// <summary>
    ///  判断是否有触发点碰到指定物体表面
    /// </summary>
	public bool IsTriggerPointsHitGameObject(GameObject target)
    {
        bool isHit = false;
        Camera camera = QueryCamera(target);
        for (int i = 0; i < TriggerPoints.Count; i++)
        {
            // Each point's screen position is tested against the target with the target's camera;
            // the loop stops at the first hit.
            isHit = WJUtils.IsScreenPointHitGameObject(QueryScreenPos(TriggerPoints[i]), target, camera,true);
            if (isHit)
            {
                break;
            }
        }
        return isHit;
    }

    protected Vector3 QueryScreenPos(GameObject go)
    {
        Vector3 point;
        Camera camera = QueryCamera(go);
        // Converts pixels to NGUI units, and z is zeroed so depth never enters distance checks.
        point = WJUtils.Pixel2Ngui(camera.WorldToScreenPoint(go.transform.position));
        point.z = 0.0f;
        return point;
    }

    protected Camera QueryCamera(GameObject go)
    {
        // Objects under a UIRoot use NGUI's UI camera, anything else the main camera.
        return NGUITools.FindInParents<UIRoot>(go.transform) != null ? UICamera.mainCamera : Camera.main;
    }

    protected override void OnNotityPress(bool isPressed)
    {
        if (isPressed)
        {
            if (TouchBeginSoundID != string.Empty)
            {
                Common.PlaySoundEffect(TouchBeginSoundID);
            }
        }
        else
        {

        }

        // With IsAutoMoveToCenter, NoTouchEffect is forced true only for the base call and then
        // restored, so the base press effect is skipped and the tween below moves the object
        // instead.
        bool noTouchEffect = false;
        if (IsAutoMoveToCenter)
        {
            noTouchEffect = NoTouchEffect;
            NoTouchEffect = true;
        }
        base.OnNotityPress(isPressed);
        if (IsAutoMoveToCenter)
        {
            NoTouchEffect = noTouchEffect;
        }

        if (isPressed && TouchSpriteName != string.Empty)
        {
            UISprite spr = GetComponent<UISprite>();
            if (spr != null)
            {
                spr.spriteName = TouchSpriteName;
                // Resizes the sprite to the new image before the 0.3 s alpha fade.
                spr.MakePixelPerfect();
                TweenParms param = new TweenParms();
                param.Prop("alpha", TouchSpriteAlpha);
                HOTween.To(spr, 0.3f, param);
            }
        }

        if (isPressed && IsAutoMoveToCenter)
        {
            TweenParms param = new TweenParms();
            // Tweens over 0.15 s to the touch point, converted to world space by the UI camera.
            param.Prop("position", UICamera.mainCamera.ScreenToWorldPoint(UICamera.currentTouch.pos));
            HOTween.To(gameObject.transform, 0.15f, param);
        }
    }

    protected override void OnNotifyGoBack()
    {
        base.OnNotifyGoBack();

        UISprite spr = GetComponent<UISprite>();
        // Runs after the base go-back; swaps only when a UISprite exists and a go-back name is
        // set.
        if (spr != null && GobackSpriteName != string.Empty)
        {
            spr.spriteName = GobackSpriteName;
            spr.MakePixelPerfect();
            TweenParms param = new TweenParms();
            param.Prop("alpha", GobackSpriteAlpha);
            HOTween.To(spr, 0.3f, param);
        }
    }
}
