/*
 * Adds a play and stop cycle to the IK component. While playing, it records the solved world
 * rotation of each bone after every IK update and reapplies it in each tick, so the pose holds on
 * frames when the solver does not run. After Stop, it blends each bone from the last recorded
 * rotation toward whatever pose the bone has that frame, over the buffer time.
 */
using UnityEngine;

namespace LBIK
{
    public class IKAnim : IKCCD
    {
        protected float mStopElapse = 0;
        protected float mStopBufferTime = 1;

        public override void Play()
        {
            // Snapshots the current pose so the first ticks after Play reapply it rather than a
            // stale one.
            base.Play();
            for (int i = 0; i < Bones.Length; ++i)
            {
                Bones[i].Rotation = Bones[i].Trans.rotation;
            }
        }

        public void Stop(float bufferTime)
        {
            if (!mIsPlaying)
            {
                return;
            }
            base.Stop();

            mStopBufferTime = bufferTime;
            mStopElapse = 0;
        }

        public override void Stop()
        {
            Stop(1);
        }

        protected override void SuperAwake()
        {
            base.SuperAwake();
            // Starts the component stopped with no blend, because with a buffer of 0 the blending
            // condition is never true.
            Stop(0);
        }

        protected override void OnTick()
        {
            base.OnTick();

            if (mIsPlaying)
            {
                for (int i = 0; i < Bones.Length; ++i)
                {
                    Bones[i].Trans.rotation = Bones[i].Rotation;
                }
            }

            if (!mIsPlaying && mStopElapse < mStopBufferTime)
            {
                for (int i = 0; i < Bones.Length; ++i)
                {
                    // The fraction rises from 0 to 1, so bones move from the recorded IK pose
                    // toward the current pose; after 0.5 s of a 1 s buffer they are halfway.
                    Bones[i].Trans.rotation = Quaternion.Slerp(Bones[i].Rotation, Bones[i].Trans.rotation, mStopElapse / mStopBufferTime);
                }
                mStopElapse += Time.deltaTime;
            }
        }

        protected override void OnUpdateIK()
        {
            base.OnUpdateIK();

            if (mIsPlaying)
            {
                for (int i = 0; i < Bones.Length; ++i)
                {
                    Bones[i].Rotation = Bones[i].Trans.rotation;
                }
            }
        }
    }
}
