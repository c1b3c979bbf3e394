// Stand-in for HOTween's ease curves (Holoville.HOTween.Core.Easing), its Vector3 path plugin
// (Holoville.HOTween.Plugins.PlugVector3Path) and the HOPath path component (Holoville.HOTween.Path.HOPath).
using System;
using UnityEngine;

namespace Holoville.HOTween.Core.Easing
{
    // Progress 0..1 of one play mapped through the ease; the Back eases overshoot.
    internal static class EaseCurve
    {
        const float S = 1.70158f;

        internal static float Get(EaseType ease, float t)
        {
            switch (ease)
            {
                case EaseType.EaseOutQuad: return t * (2 - t);
                case EaseType.EaseOutSine: return MathF.Sin(t * MathF.PI / 2);
                case EaseType.EaseInOutSine: return (1 - MathF.Cos(t * MathF.PI)) / 2;
                case EaseType.EaseInBack: return t * t * ((S + 1) * t - S);
                case EaseType.EaseOutBack: t -= 1; return t * t * ((S + 1) * t + S) + 1;
                case EaseType.EaseInOutBack:
                    const float s = S * 1.525f;
                    t *= 2;
                    if (t < 1) return t * t * ((s + 1) * t - s) / 2;
                    t -= 2;
                    return (t * t * ((s + 1) * t + s) + 2) / 2;
                default: return t;
            }
        }
    }
}

namespace Holoville.HOTween.Plugins
{
    // Moves a Vector3 at even speed along straight lines from the start value through the given points;
    // OrientToPath turns the tweened Transform to face the way it moves.
    public class PlugVector3Path
    {
        readonly Vector3[] points;
        internal bool orient;
        Vector3[] path;
        float[] at;        // distance along the path at each point

        public PlugVector3Path(Vector3[] p_path, PathType p_pathType) { points = p_path; }

        public PlugVector3Path OrientToPath() { orient = true; return this; }

        internal void Begin(Vector3 start)
        {
            int skip = points.Length > 0 && points[0] == start ? 1 : 0;
            path = new Vector3[points.Length + 1 - skip];
            path[0] = start;
            Array.Copy(points, skip, path, 1, points.Length - skip);
            at = new float[path.Length];
            for (int i = 1; i < path.Length; i++) at[i] = at[i - 1] + (path[i] - path[i - 1]).magnitude;
        }

        internal Vector3 At(float e, out Vector3 dir)
        {
            dir = Vector3.zero;
            if (path.Length == 1) return path[0];
            float d = Math.Clamp(e, 0, 1) * at[at.Length - 1];
            int i = 1;
            while (i < path.Length - 1 && at[i] < d) i++;
            dir = path[i] - path[i - 1];
            float len = at[i] - at[i - 1];
            return e >= 1 ? path[i] : len > 0 ? path[i - 1] + dir * ((d - at[i - 1]) / len) : path[i];
        }
    }
}

namespace Holoville.HOTween.Path
{
    // A path laid out in the scene: its points are world positions.
    public class HOPath : MonoBehaviour
    {
        public Vector3[] points = new Vector3[0];

        public Holoville.HOTween.Plugins.PlugVector3Path MakePlugVector3Path()
        {
            return new Holoville.HOTween.Plugins.PlugVector3Path(points, PathType.Linear);
        }
    }
}
