// Stand-in for NGUI (UIScrollView, UIDragScrollView, SpringPanel): a scroll view moves its object (with its
// UIPanel, whose clipping rectangle stays put on screen) so that its content, the widgets under it, slides in the
// panel along one axis; let go, it springs back inside. SpringPanel eases an object to a local position over frames.
using System;
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
    public enum Movement { Horizontal, Vertical }

    public Movement movement = Movement.Horizontal;

    bool mPressed = false;

    public UIPanel panel { get { return GetComponent<UIPanel>(); } }

    // The box around the content's widgets, in the scroll view's space.
    public Bounds bounds { get { return NGUIMath.CalculateRelativeWidgetBounds(transform); } }

    public void MoveRelative(Vector3 relative)
    {
        MoveTo(transform.localPosition + relative);
    }

    // Brings the content back inside the panel along the scroll axis, at once or by a spring; false when it was in.
    public bool RestrictWithinBounds(bool instant)
    {
        Vector3 offset = ConstrainOffset();
        if (offset.sqrMagnitude <= 1f)
        {
            return false;
        }
        if (instant)
        {
            MoveRelative(offset);
        }
        else
        {
            SpringPanel.Begin(gameObject, transform.localPosition + offset, 13f);
        }
        return true;
    }

    // Lines the content's start (its left edge, or its top when vertical) up with the panel's.
    public void ResetPosition()
    {
        Bounds b = bounds;
        UIPanel p = panel;
        if (p == null || b.size.x == 0f || b.size.y == 0f)
        {
            return;
        }
        if (movement == Movement.Horizontal)
        {
            MoveRelative(new Vector3(p.clipOffset.x - p.width * 0.5f - b.min.x, 0f, 0f));
        }
        else
        {
            MoveRelative(new Vector3(0f, p.clipOffset.y + p.height * 0.5f - b.max.y, 0f));
        }
    }

    // The content is touched (true) or let go (false); let go, it springs back inside the panel.
    public void Press(bool pressed)
    {
        if (pressed)
        {
            mPressed = true;
            SpringPanel spring = GetComponent<SpringPanel>();
            if (spring != null)
            {
                spring.enabled = false;
            }
        }
        else if (mPressed)
        {
            mPressed = false;
            RestrictWithinBounds(false);
        }
    }

    // While pressed, slides the content along the scroll axis by a drag of delta screen pixels.
    internal void Drag(Vector2 delta)
    {
        if (!mPressed)
        {
            return;
        }
        UIRoot root = NGUITools.FindInParents<UIRoot>(gameObject);
        Vector2 d = delta * (root != null ? root.pixelSizeAdjustment : 1f);
        MoveRelative(movement == Movement.Horizontal ? new Vector3(d.x, 0f, 0f) : new Vector3(0f, d.y, 0f));
    }

    void MoveTo(Vector3 pos)
    {
        UIPanel p = panel;
        if (p != null)
        {
            p.MoveTo(pos);
        }
        else
        {
            transform.localPosition = pos;
        }
    }

    // How far the content must move along the scroll axis to be back inside the panel: a content wider than the
    // panel must cover it, a narrower one must lie within it.
    Vector3 ConstrainOffset()
    {
        UIPanel p = panel;
        if (p == null)
        {
            return Vector3.zero;
        }
        Bounds b = bounds;
        if (movement == Movement.Horizontal)
        {
            return new Vector3(Constrain(b.min.x, b.max.x, p.clipOffset.x - p.width * 0.5f, p.clipOffset.x + p.width * 0.5f), 0f, 0f);
        }
        return new Vector3(0f, Constrain(b.min.y, b.max.y, p.clipOffset.y - p.height * 0.5f, p.clipOffset.y + p.height * 0.5f), 0f);
    }

    static float Constrain(float contentMin, float contentMax, float viewMin, float viewMax)
    {
        bool wider = contentMax - contentMin > viewMax - viewMin;
        if (wider ? contentMin > viewMin : contentMin < viewMin)
        {
            return viewMin - contentMin;
        }
        if (wider ? contentMax < viewMax : contentMax > viewMax)
        {
            return viewMax - contentMax;
        }
        return 0f;
    }
}

// Passes the touches sent to its object (a scroll view's content) on to the scroll view above it.
public class UIDragScrollView : MonoBehaviour
{
    void OnPress(bool pressed)
    {
        UIScrollView sv = NGUITools.FindInParents<UIScrollView>(transform);
        if (enabled && sv != null)
        {
            sv.Press(pressed);
        }
    }

    void OnDrag(Vector2 delta)
    {
        UIScrollView sv = NGUITools.FindInParents<UIScrollView>(transform);
        if (enabled && sv != null)
        {
            sv.Drag(delta);
        }
    }
}

// Eases its object to target (a local position), faster with more strength; then switches off and calls onFinished.
public class SpringPanel : MonoBehaviour
{
    public delegate void OnFinished();

    public OnFinished onFinished;

    Vector3 mTarget = Vector3.zero;
    float mStrength = 10f;

    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPanel sp = go.GetComponent<SpringPanel>();
        if (sp == null)
        {
            sp = go.AddComponent<SpringPanel>();
        }
        sp.mTarget = pos;
        sp.mStrength = strength;
        sp.onFinished = null;
        sp.enabled = true;
        return sp;
    }

    void Update()
    {
        Vector3 before = transform.localPosition;
        Vector3 after = Vector3.Lerp(before, mTarget, 1f - (float)Math.Exp(-mStrength * Time.deltaTime));
        bool arrived = (mTarget - after).sqrMagnitude < 0.01f;
        Vector3 pos = arrived ? mTarget : after;
        UIPanel p = GetComponent<UIPanel>();
        if (p != null)
        {
            p.MoveTo(pos);
        }
        else
        {
            transform.localPosition = pos;
        }
        if (arrived)
        {
            enabled = false;
            if (onFinished != null)
            {
                onFinished();
            }
        }
    }
}
