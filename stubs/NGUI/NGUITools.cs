// Stand-in for NGUI (NGUITools, NGUIMath): adding children, widgets and colliders under a UI object, finding a
// component up the hierarchy, and the box the widgets under an object cover.
using System.Collections.Generic;
using UnityEngine;

public static class NGUITools
{
    // A new empty child of parent (none when parent is null), at the parent's origin, on its layer.
    public static GameObject AddChild(GameObject parent)
    {
        GameObject go = new GameObject();
        Attach(go, parent);
        return go;
    }

    // A copy of prefab made a child of parent, at the parent's origin, on its layer.
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = UnityEngine.Object.Instantiate(prefab) as GameObject;
        Attach(go, parent);
        return go;
    }

    // A new child named after T ("UISprite" gives "Sprite") carrying a T.
    public static T AddChild<T>(GameObject parent) where T : Component
    {
        GameObject go = AddChild(parent);
        string name = typeof(T).Name;
        go.name = name.StartsWith("UI") ? name.Substring(2) : name;
        return go.AddComponent<T>();
    }

    // A new child sprite of go, drawn above every widget already under go.
    public static UISprite AddSprite(GameObject go, UIAtlas atlas, string spriteName)
    {
        int depth = -1;
        foreach (UIWidget w in Widgets(go.transform))
        {
            depth = Mathf.Max(depth, w.depth);
        }
        UISprite sprite = AddChild<UISprite>(go);
        sprite.depth = depth + 1;
        sprite.atlas = atlas;
        sprite.spriteName = spriteName;
        return sprite;
    }

    // A trigger box collider on go (its own if it has one) covering the widgets of go and under it.
    public static BoxCollider AddWidgetCollider(GameObject go)
    {
        if (go == null)
        {
            return null;
        }
        BoxCollider box = go.GetComponent<BoxCollider>();
        if (box == null)
        {
            box = go.AddComponent<BoxCollider>();
            box.isTrigger = true;
        }
        Bounds b = NGUIMath.CalculateRelativeWidgetBounds(go.transform);
        box.center = b.center;
        box.size = new Vector3(b.size.x, b.size.y, 0f);
        return box;
    }

    // The first T on go or above it, or null.
    public static T FindInParents<T>(GameObject go) where T : Component
    {
        return go == null ? null : FindInParents<T>(go.transform);
    }

    // The first T on trans or above it, or null.
    public static T FindInParents<T>(Transform trans) where T : Component
    {
        for (Transform t = trans; t != null; t = t.parent)
        {
            T comp = t.GetComponent<T>();
            if (comp != null)
            {
                return comp;
            }
        }
        return null;
    }

    // The enabled widgets on root and under it, active objects only.
    internal static List<UIWidget> Widgets(Transform root)
    {
        List<UIWidget> list = new List<UIWidget>();
        CollectWidgets(root, list);
        return list;
    }

    static void CollectWidgets(Transform t, List<UIWidget> list)
    {
        if (!t.gameObject.activeSelf)
        {
            return;
        }
        UIWidget w = t.GetComponent<UIWidget>();
        if (w != null && w.enabled)
        {
            list.Add(w);
        }
        for (int i = 0; i < t.childCount; ++i)
        {
            CollectWidgets(t.GetChild(i), list);
        }
    }

    static void Attach(GameObject go, GameObject parent)
    {
        if (go == null || parent == null)
        {
            return;
        }
        Transform t = go.transform;
        t.parent = parent.transform;
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
        go.layer = parent.layer;
    }
}

public static class NGUIMath
{
    // The same angle within -180..180 degrees.
    public static float WrapAngle(float angle)
    {
        while (angle > 180f)
        {
            angle -= 360f;
        }
        while (angle < -180f)
        {
            angle += 360f;
        }
        return angle;
    }

    // The box, in trans's space, around the rectangles of the widgets on trans and under it (from their size,
    // pivot and transforms); an empty box at trans's origin when there are none.
    public static Bounds CalculateRelativeWidgetBounds(Transform trans)
    {
        List<UIWidget> widgets = NGUITools.Widgets(trans);
        if (widgets.Count == 0)
        {
            return new Bounds(Vector3.zero, Vector3.zero);
        }
        Vector3 lo = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
        Vector3 hi = -lo;
        foreach (UIWidget w in widgets)
        {
            Rect r = w.localRect;
            for (int i = 0; i < 4; ++i)
            {
                Vector3 p = ToSpaceOf(trans, w.transform, new Vector3(r.x + ((i & 1) == 0 ? 0f : r.width), r.y + ((i & 2) == 0 ? 0f : r.height), 0f));
                lo = new Vector3(Mathf.Min(lo.x, p.x), Mathf.Min(lo.y, p.y), Mathf.Min(lo.z, p.z));
                hi = new Vector3(Mathf.Max(hi.x, p.x), Mathf.Max(hi.y, p.y), Mathf.Max(hi.z, p.z));
            }
        }
        Bounds b = new Bounds();
        b.SetMinMax(lo, hi);
        return b;
    }

    // A point of t's space in the space of its ancestor root, through the local transforms in between (exact for
    // the plain offsets of a UI), or through the world for a t that is not under root.
    static Vector3 ToSpaceOf(Transform root, Transform t, Vector3 point)
    {
        Vector3 p = point;
        for (Transform cur = t; cur != null; cur = cur.parent)
        {
            if (cur == root)
            {
                return p;
            }
            Vector3 s = cur.localScale;
            p = cur.localRotation * new Vector3(p.x * s.x, p.y * s.y, p.z * s.z) + cur.localPosition;
        }
        return root.InverseTransformPoint(t.TransformPoint(point.x, point.y, point.z));
    }
}
