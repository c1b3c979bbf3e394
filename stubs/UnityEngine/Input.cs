// Stand-in for the Unity engine (UnityEngine): Input, Touch, TouchPhase and KeyCode. There is no device:
// no touch, and no key unless a test sets one with SetKeyUp, which is the stand-in's own and lasts for
// the next frame run (or the one running).
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Input
    {
        static readonly Touch[] sTouches = new Touch[0];
        static readonly List<KeyCode> sKeysUp = new List<KeyCode>();

        public static int touchCount { get { return sTouches.Length; } }

        public static Touch GetTouch(int index) { return sTouches[index]; }

        public static bool GetKeyUp(KeyCode key) { return sKeysUp.Contains(key); }

        public static void SetKeyUp(KeyCode key) { sKeysUp.Add(key); }

        internal static void EndFrame()
        {
            sKeysUp.Clear();
        }
    }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4
    }

    public enum KeyCode
    {
        Escape = 27
    }
}
