/*
 * Base of the joint limits on a bone. The default local rotation is the limit's zero: the bone's
 * local rotation when the limit wakes (its pose in the scene, before any IK turns it), or when
 * SetDefaultLocalRotation is called. Apply takes the
 * rotation relative to that default, lets LimitRotation clamp it, and writes it back.
 */
using UnityEngine;

namespace LBIK
{
    public abstract class RotationLimit : MonoBehaviour
    {
        /// <summary>
        /// Main axis of the joint, in local space; zero means nothing to limit.
        /// </summary>
        public Vector3 axis = Vector3.forward;

        protected Quaternion mDefaultLocalRotation = Quaternion.identity;
        protected bool mIsDefaultLocalRotationSet = false;

        /// <summary>
        /// An axis orthogonal to axis, to measure the twist from.
        /// </summary>
        public Vector3 secondaryAxis
        {
            get
            {
                return new Vector3(axis.y, axis.z, axis.x);
            }
        }

        void Awake()
        {
            if (!mIsDefaultLocalRotationSet)
            {
                SetDefaultLocalRotation();
            }
        }

        //  Take the current pose as the limit's zero
        public void SetDefaultLocalRotation()
        {
            mDefaultLocalRotation = transform.localRotation;
            mIsDefaultLocalRotationSet = true;
        }

        //  Hold the bone inside the limit; true if it had to be moved
        public bool Apply()
        {
            if (!mIsDefaultLocalRotationSet)
            {
                SetDefaultLocalRotation();
            }

            Quaternion local = transform.localRotation;
            Quaternion limited = mDefaultLocalRotation * LimitRotation(Quaternion.Inverse(mDefaultLocalRotation) * local);
            if (limited == local)
            {
                return false;
            }
            transform.localRotation = limited;
            return true;
        }

        //  rotation is relative to the default local rotation
        protected abstract Quaternion LimitRotation(Quaternion rotation);

        //  Clamp the twist of rotation about axis to twistLimit degrees either way. The twist is what is
        //  left of rotation after the swing that carries axis to its new direction, and its angle is
        //  read from the twist rotation itself, so orthoAxis is not needed to measure it.
        protected static Quaternion LimitTwist(Quaternion rotation, Vector3 axis, Vector3 orthoAxis, float twistLimit)
        {
            if (twistLimit >= 180) return rotation;
            if (axis == Vector3.zero) return rotation;

            Quaternion swing = Quaternion.FromToRotation(axis, rotation * axis);
            if (twistLimit <= 0) return swing;

            Quaternion twist = Quaternion.Inverse(swing) * rotation;
            float angle = Quaternion.Angle(Quaternion.identity, twist);
            if (angle <= twistLimit) return rotation;

            return swing * Quaternion.Slerp(Quaternion.identity, twist, twistLimit / angle);
        }
    }
}
