/*
 * Receives NGUI input messages on this object and forwards each to EventTarget by calling, through
 * SendMessage, the method name configured for that event. The bool, Vector2 or GameObject argument
 * is passed through. While the call runs, Current holds this object so the receiver can see which
 * source fired. An event whose target or method name is empty is ignored.
 */
using UnityEngine;

/// <summary>
/// 用來委派 NGUI 事件給其他物件的行為，傳入一個 EventTarget 和方法名稱
/// 如果該事件有觸發會調用方法名稱。
/// 系統是用 SendMessage 機制，如果 EventTarget 接收不到該方法，系統只會給
/// Error 訊息，並不會讓系統錯誤。
/// </summary>
public class WJNGUIEventDelegate : MonoBehaviour
{
    #region
    /// <summary>
    /// Set to the sending GameObject only for the duration of a forwarded call and reset to null
    /// right after it returns.
    /// </summary>
    static public GameObject Current = null;
    #endregion

    /// <summary>
    /// Receiver of every forwarded message; the string fields below name the method to call on it
    /// for each event, and an empty name disables that event.
    /// </summary>
    public GameObject EventTarget = null;
    public string OnClickMethod;
    public string OnDoubleClickMethod;
    public string OnPressMethod;
    public string OnSelectMethod;
    public string OnDragStartMethod;
    public string OnDragMethod;
    public string OnDragOverMethod;
    public string OnDragOutMethod;
    public string OnDragEndMethod;

    public void OnClick()
    {
        if (EventTarget != null && string.IsNullOrEmpty(OnClickMethod) == false)
        {
            // Current is set only if nothing set it already, but it is cleared unconditionally
            // after the call.
            if (Current == null)
            {
                Current = gameObject;
            }
            // RequireReceiver makes Unity log an error when no component on the target has this
            // method, without throwing.
            EventTarget.SendMessage(OnClickMethod, SendMessageOptions.RequireReceiver);
            Current = null;
        }
    }

    public void OnDoubleClick()
    {
        if (EventTarget != null && string.IsNullOrEmpty(OnDoubleClickMethod) == false)
        {
            if (Current == null)
            {
                Current = gameObject;
            }
            EventTarget.SendMessage(OnDoubleClickMethod, SendMessageOptions.RequireReceiver);
            Current = null;
        }
    }

    public void OnPress(bool isDown)
    {
        if (EventTarget != null && string.IsNullOrEmpty(OnPressMethod) == false)
        {
            if (Current == null)
            {
                Current = gameObject;
            }
            // The press state is forwarded as the single message argument.
            EventTarget.SendMessage(OnPressMethod, isDown, SendMessageOptions.RequireReceiver);
            Current = null;
        }
    }

    public void OnSelect(bool selected)
    {
        if (EventTarget != null && string.IsNullOrEmpty(OnSelectMethod) == false)
        {
            if (Current == null)
            {
                Current = gameObject;
            }
            EventTarget.SendMessage(OnSelectMethod, selected, SendMessageOptions.RequireReceiver);
            Current = null;
        }
    }

    public void OnDragStart()
    {
        if (EventTarget != null && string.IsNullOrEmpty(OnDragStartMethod) == false)
        {
            if (Current == null)
            {
                Current = gameObject;
            }
            EventTarget.SendMessage(OnDragStartMethod, SendMessageOptions.RequireReceiver);
            Current = null;
        }
    }

    public void OnDrag(Vector2 delta)
    {
        if (EventTarget != null && string.IsNullOrEmpty(OnDragMethod) == false)
        {
            if (Current == null)
            {
                Current = gameObject;
            }
            // The drag delta from NGUI is passed straight to the receiver.
            EventTarget.SendMessage(OnDragMethod, delta, SendMessageOptions.RequireReceiver);
            Current = null;
        }
    }

    public void OnDragOver(GameObject draggedObject)
    {
        if (EventTarget != null && string.IsNullOrEmpty(OnDragOverMethod) == false)
        {
            if (Current == null)
            {
                Current = gameObject;
            }
            // The dragged object is passed on so the receiver can tell what crossed it.
            EventTarget.SendMessage(OnDragOverMethod, draggedObject, SendMessageOptions.RequireReceiver);
            Current = null;
        }
    }

    public void OnDragOut(GameObject draggedObject)
    {
        if (EventTarget != null && string.IsNullOrEmpty(OnDragOutMethod) == false)
        {
            if (Current == null)
            {
                Current = gameObject;
            }
            EventTarget.SendMessage(OnDragOutMethod, draggedObject, SendMessageOptions.RequireReceiver);
            Current = null;
        }
    }

    public void OnDragEnd()
    {
        if (EventTarget != null && string.IsNullOrEmpty(OnDragEndMethod) == false)
        {
            if (Current == null)
            {
                Current = gameObject;
            }
            EventTarget.SendMessage(OnDragEndMethod, SendMessageOptions.RequireReceiver);
            Current = null;
        }
    }
}
