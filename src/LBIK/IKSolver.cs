/*
 * Base of the IK solvers: poses a chain of bones so that its last bone, the tail, moves to the given
 * position. A weight of 1 reaches it, 0 leaves the chain as it is.
 */
using UnityEngine;

namespace LBIK
{
    public abstract class IKSolver
    {
        public abstract void Update(Bone[] bones, float weight, Vector3 tailPos, int iterationNum);
    }
}
