// Stand-in for the Unity engine (UnityEngine): Time and Screen. Time moves only when EngineLoop.RunFrame
// runs a frame (real time is the frames' time too, so a run is the same every time); the screen is a
// fixed 1024x768 whose dpi is unknown (0, as Unity answers then).
namespace UnityEngine
{
    public sealed class Time
    {
        internal static double sNow;

        public static float time { get { return (float)sNow; } }
        public static float deltaTime { get; private set; }
        public static float realtimeSinceStartup { get { return (float)sNow; } }
        public static int frameCount { get; private set; }

        internal static void Advance(float delta)
        {
            sNow += delta;
            deltaTime = delta;
            frameCount++;
        }

        internal static void Restart()
        {
            sNow = 0;
            deltaTime = 0f;
            frameCount = 0;
        }
    }

    public sealed class Screen
    {
        public static int width { get { return 1024; } }
        public static int height { get { return 768; } }
        public static float dpi { get { return 0f; } }
    }
}
