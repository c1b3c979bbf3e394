// Stand-in for the Unity engine (UnityEngine): LayerMask, with a fixed table of layer names: Unity's built-in layers
// and the project's own (the names the game's scripts ask for).
using System;

namespace UnityEngine
{
    public struct LayerMask
    {
        static readonly string[] sLayerNames = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "", "", "", "NGUI", "DragObjectCollider" };

        // The layer's number, or -1 for a name that is not in the table.
        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName)) return -1;
            return Array.IndexOf(sLayerNames, layerName);
        }
    }
}
