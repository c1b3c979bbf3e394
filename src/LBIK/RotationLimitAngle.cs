/*
 * A joint limit that first clamps how far a rotation may swing the axis, to a cone of limit
 * degrees, and then passes the result to the inherited LimitTwist with twistLimit.
 */
using UnityEngine;

namespace LBIK
{
    [AddComponentMenu("Scripts/RootMotion/Rotation Limits/Angle")]
    public class RotationLimitAngle : RotationLimit
    {
        public float limit = 45;
        public float twistLimit = 180;

        protected override Quaternion LimitRotation(Quaternion rotation)
        {
            Quaternion limitRotation = LimitSwing(rotation);
            return LimitTwist(limitRotation, axis, secondaryAxis, twistLimit);
        }

        private Quaternion LimitSwing(Quaternion rotation)
        {
            // Nothing to limit
            if (axis == Vector3.zero) return rotation;
            if (rotation == Quaternion.identity) return rotation;
            if (limit >= 180) return rotation;
            // A limit of zero or less removes the whole swing and keeps the twist.
            if (limit <= 0) return Quaternion.FromToRotation(rotation * axis, axis) * rotation;

            Vector3 r = rotation * axis;
            Quaternion limitRot = Quaternion.FromToRotation(axis, r);
            Quaternion clampedRot = Quaternion.RotateTowards(Quaternion.identity, limitRot, limit);
            // Example: with limit 45, a rotation that tilts the axis by 60 degrees is clamped to
            // 45, and fromToRot turns it back by 15 degrees while keeping its twist about the
            // axis.
            Quaternion fromToRot = Quaternion.FromToRotation(r, clampedRot * axis);

            return fromToRot * rotation;
        }
    }
}
