/*
 * Gives a component a string-keyed dictionary of DataValue entries, read and filled through Tags.
 */
using UnityEngine;
using System.Collections.Generic;
public class MonoTag : MonoBehaviour
{
    protected Dictionary<string, DataValue> mTags = new Dictionary<string, DataValue>();

    public Dictionary<string, DataValue> Tags
    {
        get
        {
            return mTags;
        }
    }
}
