/*
 * Cyclic coordinate descent. Each iteration walks from the bone before the tail back to the root and
 * turns each bone so that the line from it to the tail swings toward the target, by weight times the
 * bone's own Weight. A bone with a RotationLimit is then held inside its limit.
 */
using UnityEngine;

namespace LBIK
{
    public class IKSolverCCD : IKSolver
    {
        public override void Update(Bone[] bones, float weight, Vector3 tailPos, int iterationNum)
        {
            if (weight <= 0 || bones.Length < 2)
            {
                return;
            }
            weight = Mathf.Clamp(weight, 0, 1);

            Transform tail = bones[bones.Length - 1].Trans;
            for (int n = 0; n < iterationNum; ++n)
            {
                for (int i = bones.Length - 2; i >= 0; --i)
                {
                    Transform bone = bones[i].Trans;
                    Vector3 toTail = tail.position - bone.position;
                    Vector3 toTarget = tailPos - bone.position;
                    if (toTail.sqrMagnitude < 1e-8f || toTarget.sqrMagnitude < 1e-8f)
                    {
                        continue;
                    }

                    Quaternion turn = Quaternion.FromToRotation(toTail, toTarget);
                    turn = Quaternion.Slerp(Quaternion.identity, turn, weight * bones[i].Weight);
                    bone.rotation = turn * bone.rotation;

                    RotationLimit limit = bone.GetComponent<RotationLimit>();
                    if (null != limit)
                    {
                        limit.Apply();
                    }
                }
            }
        }
    }
}
