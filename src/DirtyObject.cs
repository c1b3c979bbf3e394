/*
 * Calls the overridable Refresh from Update in any frame where the object is marked dirty; it
 * starts dirty, so Refresh runs on the first frame.
 */
using UnityEngine;

public class DirtyObject : MonoBehaviour
{
    protected bool mIsDirty = true;
    public bool IsDirty
    {
        get { return mIsDirty; }

        set { mIsDirty = value; }
    }

    public void Dirty()
    {
        IsDirty = true;
    }

    protected virtual void Refresh()
    {

    }

    void Update()
    {
        if (mIsDirty)
        {
            Refresh();
            // The flag is cleared after Refresh, so a Dirty call made inside Refresh is
            // overwritten.
            mIsDirty = false;
        }
    }
}
