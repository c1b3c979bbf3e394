/*
 * Base component for IK on a chain of bones. Unity calls LateUpdate after animation, and there
 * each frame runs OnTick and then, either every frame or once every Interval seconds, OnUpdateIK.
 * OnUpdateIK works out the target position and passes the bones, weight and iteration count to the
 * solver the subclass returns from GetIKSolver. Subclasses hook in through SuperAwake, SuperStart
 * and OnTick and override Play and Stop, which only toggle mIsPlaying here.
 */
using UnityEngine;
using System;

namespace LBIK
{
    /// <summary>
    /// Serializable so Unity can store and edit the Bones array of this class.
    /// </summary>
    [Serializable]
    public class Bone
    {
        /// <summary>
        /// Bone transform.
        /// </summary>
        public Transform Trans;
        /// <summary>
        /// The Weight.
        /// </summary>
        public float Weight = 1.0f;
        /// <summary>
        /// Rotation at the time of IK creation
        /// </summary>
        public Quaternion Rotation = Quaternion.identity;
    }

    public abstract class IKProcessor : MonoBehaviour {

        public enum IKTailType
        {
            Transform,
            Position,
        }

        /// <summary>
        /// IK calculation Interval
        /// </summary>
        public float Interval = 0.0f;

        /// <summary>
        /// The weight of IK solution.
        /// Reach the target if the weight 1
        /// </summary>
        public float Weight = 1;
        /// <summary>
        /// the number of repeated calculation IK
        /// </summary>
        public int IterationNum = 1;
        /// <summary>
        /// The position of the IK solution.
        /// Valid when the target type is TargetType.Position
        /// </summary>
        public Vector3 IKTailPos = Vector3.zero;
        /// <summary>
        /// Objective of IK solution
        /// Valid when the target type is TargetType.Transform
        /// </summary>
        public Transform IKTailTarget = null;
        /// <summary>
        /// IK bone of solutions.
        /// </summary>
        public Bone[] Bones = new Bone[0];
        /// <summary>
        /// Specify the target of the IK solution
        /// </summary>
        public IKTailType TargetType = IKTailType.Transform;

        /// <summary>
        /// Time gathered since the last IK update while Interval is in use.
        /// </summary>
        protected float mTimeRecord = 0;
        protected bool mIsPlaying = true;

        public abstract IKSolver GetIKSolver();

        void Awake()
        {
            SuperAwake();
        }

        void Start()
        {
            SuperStart();
        }

        //  IK Solution to run with LateUpdate
        void LateUpdate()
        {
            OnTick();

            // Intervals below 0.01 s count as solving every frame.
            if (Interval < 0.01f)
            {
                OnUpdateIK();
            }
            else 
            {
                mTimeRecord += Time.deltaTime;
                if (Interval <= mTimeRecord)
                {
                    // Resetting to zero drops the extra time: with Interval 0.1 and frames of 0.06
                    // s, the solve runs at 0.12 and the count restarts at 0.
                    mTimeRecord = 0;
                    OnUpdateIK();
                }
            }
        }

        //  IK processing
        protected virtual void OnUpdateIK()
        {
            if (!mIsPlaying)
            {
                return;
            }

            // In Transform mode with no target assigned, the solver aims at the world origin.
            Vector3 tailPos = TargetType == IKTailType.Position ? IKTailPos
                                    : (null != IKTailTarget ? IKTailTarget.position : Vector3.zero);
            GetIKSolver().Update(Bones, Weight, tailPos, IterationNum);
        }

        //  initialization
        protected virtual void SuperAwake()
        {
        }

        protected virtual void SuperStart()
        {
        }

        //  Tick
        protected virtual void OnTick()
        {
        }

        //  IK start
        public virtual void Play()
        {
            mIsPlaying = true;
        }

        //  IK stop
        public virtual void Stop()
        {
            mIsPlaying = false;
        }

        public bool IsPlaying()
        {
            return mIsPlaying;
        }

        //  Restore to the initial pose of bone
        public void ResetBonesDefaultLocalRotation()
        {
            for (int i = 0; i < Bones.Length; ++i )
            {
                // Every Bone must have its Trans assigned; bones without a RotationLimit are left
                // untouched.
                RotationLimit rl = Bones[i].Trans.GetComponent<RotationLimit>();
                if (null != rl)
                {
                    rl.SetDefaultLocalRotation();
                }
            }
        }
    }
}
