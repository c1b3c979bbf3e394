// Stand-in for the Unity engine (UnityEngine): Debug. Messages go to the console with a prefix; lines
// are not drawn.
using System;

namespace UnityEngine
{
    public sealed class Debug
    {
        public static void Log(object message) { Console.WriteLine("[Log] " + message); }

        public static void LogError(object message) { Console.WriteLine("[Error] " + message); }

        public static void DrawLine(Vector3 start, Vector3 end) { }

        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }

        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
    }
}
