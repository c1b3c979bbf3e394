// Stand-in for NGUI (UICamera with its MouseOrTouch, UIRoot, UIAnchor). NGUI's UICamera reads the touches each frame
// and sends OnPress/OnClick/OnDrag... by SendMessage to the object touched, with currentTouch/currentTouchID naming
// the touch meanwhile; here a driver or a test sets those and sends the messages, and UICamera keeps the touches and
// knows the UI's camera. UIRoot scales the UI as a pixel-perfect root; UIAnchor keeps its object at a side of the screen.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
    // What NGUI knows of one touch (or mouse button).
    public class MouseOrTouch
    {
        public Vector2 pos;
        public Vector2 lastPos;
        public Vector2 delta;
        public Vector2 totalDelta;
        public GameObject last;
        public GameObject current;
        public GameObject pressed;
        public GameObject dragged;
        public bool touchBegan = true;
        public bool pressStarted = false;
        public bool dragStarted = false;
    }

    static List<UICamera> mList = new List<UICamera>();
    static Dictionary<int, MouseOrTouch> mTouches = new Dictionary<int, MouseOrTouch>();

    public static MouseOrTouch currentTouch = null;
    public static int currentTouchID = -1;
    public static Vector2 lastTouchPosition = Vector2.zero;

    public bool allowMultiTouch = true;

    // The camera of the first UICamera enabled on an active object, or null.
    public static Camera mainCamera
    {
        get
        {
            for (int i = 0; i < mList.Count; ++i)
            {
                UICamera c = mList[i];
                if (c != null && c.enabled && c.gameObject.activeInHierarchy)
                {
                    return c.GetComponent<Camera>();
                }
            }
            return null;
        }
    }

    // The touch of that id, made on first asking.
    public static MouseOrTouch GetTouch(int id)
    {
        MouseOrTouch touch;
        if (!mTouches.TryGetValue(id, out touch))
        {
            touch = new MouseOrTouch();
            mTouches[id] = touch;
        }
        return touch;
    }

    void OnEnable()
    {
        if (!mList.Contains(this))
        {
            mList.Add(this);
        }
    }

    void OnDisable()
    {
        mList.Remove(this);
    }
}

// A pixel-perfect root: one UI unit is one screen pixel while the screen is 320 to 1536 pixels high (NGUI's
// defaults), beyond which the UI keeps the size it has at those heights.
public class UIRoot : MonoBehaviour
{
    const int MinimumHeight = 320;
    const int MaximumHeight = 1536;

    static int ActiveHeight()
    {
        return Mathf.Clamp(Mathf.Max(2, Screen.height), MinimumHeight, MaximumHeight);
    }

    // UI units per screen pixel.
    public float pixelSizeAdjustment
    {
        get { return (float)ActiveHeight() / Mathf.Max(2, Screen.height); }
    }

    // The UI is ActiveHeight units high and the UI camera's view 2 world units high: scales the root to match.
    void Update()
    {
        float s = 2f / ActiveHeight();
        transform.localScale = new Vector3(s, s, s);
    }
}

// Keeps its object at a side (or the centre) of the screen as the UI camera sees it, moved by pixelOffset pixels.
public class UIAnchor : MonoBehaviour
{
    public enum Side { BottomLeft, TopLeft, Top, TopRight, BottomRight, Bottom, Center }

    public Side side = Side.Center;
    public Vector2 pixelOffset = Vector2.zero;

    void Update()
    {
        Camera cam = UICamera.mainCamera;
        if (cam == null)
        {
            return;
        }
        float x = Screen.width * 0.5f;
        float y = Screen.height * 0.5f;
        if (side == Side.BottomLeft || side == Side.TopLeft)
        {
            x = 0f;
        }
        else if (side == Side.BottomRight || side == Side.TopRight)
        {
            x = Screen.width;
        }
        if (side == Side.BottomLeft || side == Side.BottomRight || side == Side.Bottom)
        {
            y = 0f;
        }
        else if (side == Side.TopLeft || side == Side.TopRight || side == Side.Top)
        {
            y = Screen.height;
        }
        float depth = cam.WorldToScreenPoint(transform.position).z;
        transform.position = cam.ScreenToWorldPoint(new Vector3(x + pixelOffset.x, y + pixelOffset.y, depth));
    }
}
