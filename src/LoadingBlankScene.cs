/*
 * On start, unloads assets no longer referenced by anything and then forces a managed garbage
 * collection.
 */
using System;
using UnityEngine;

/// <summary>
/// 载入空场景,用于释放无用资源
/// </summary>
public class LoadingBlankScene : MonoBehaviour
{
    void Start()
    {
        Debug.Log("Loading Blank Scene: release resources.");
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }
}
