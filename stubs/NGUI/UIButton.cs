// Stand-in for NGUI (EventDelegate, UIButtonColor, UIButton): a button runs its onClick delegates when it gets the
// OnClick message, which NGUI's UICamera sends by SendMessage to the object touched and let go (here a driver or a
// test sends it), naming itself in UIButton.current while they run. Nothing is drawn: no colour or sprite changes on
// hover and press.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

// A call to a method, found by name, of a MonoBehaviour. Serializable, so that a copied button calls the copy's
// methods (auto-properties: the engine copies them as Unity copies serialized fields).
[Serializable]
public class EventDelegate
{
    MonoBehaviour mTarget { get; set; }
    string mMethodName { get; set; }

    // For the engine, which makes an empty one to fill when it copies a button.
    EventDelegate()
    {
    }

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        mTarget = target;
        mMethodName = methodName;
    }

    // Calls the target's method of that name (of any access, taking no arguments); false when the target has been
    // destroyed or has no such method.
    internal bool Execute()
    {
        if (mTarget == null || string.IsNullOrEmpty(mMethodName))
        {
            return false;
        }
        for (Type t = mTarget.GetType(); t != null; t = t.BaseType)
        {
            MethodInfo m = t.GetMethod(mMethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic |
                BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            if (m != null)
            {
                m.Invoke(mTarget, BindingFlags.DoNotWrapExceptions, null, null, null);
                return true;
            }
        }
        Debug.LogError("EventDelegate: " + mTarget.GetType().Name + " has no method " + mMethodName + "()");
        return false;
    }

    // Runs each delegate of the list in turn; a callback may add to or remove from the list meanwhile.
    internal static void Execute(List<EventDelegate> list)
    {
        if (list == null)
        {
            return;
        }
        for (int i = 0; i < list.Count; ++i)
        {
            EventDelegate d = list[i];
            if (d != null)
            {
                d.Execute();
            }
        }
    }
}

public class UIButtonColor : MonoBehaviour
{
    // The object whose look the button changes (its sprite); the button's own object when not set.
    public GameObject tweenTarget;
}

public class UIButton : UIButtonColor
{
    // The button whose onClick delegates are running, null otherwise.
    public static UIButton current;

    public List<EventDelegate> onClick = new List<EventDelegate>();

    string mNormalSprite { get; set; }

    // The sprite the button shows when not pressed: set at once on the target's sprite.
    public string normalSprite
    {
        get { return mNormalSprite; }
        set
        {
            mNormalSprite = value;
            UISprite sprite = (tweenTarget != null ? tweenTarget : gameObject).GetComponent<UISprite>();
            if (sprite != null)
            {
                sprite.spriteName = value;
            }
        }
    }

    // A disabled button, or one whose collider is off, does not answer; nor does a click sent from another button's
    // delegates.
    void OnClick()
    {
        if (current != null || !enabled)
        {
            return;
        }
        Collider c = GetComponent<Collider>();
        if (c != null && !c.enabled)
        {
            return;
        }
        current = this;
        try
        {
            EventDelegate.Execute(onClick);
        }
        finally
        {
            current = null;
        }
    }
}
