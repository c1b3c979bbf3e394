/*
 * Gives IKProcessor its own IKSolverCCD instance to run at each IK update.
 */
using UnityEngine;

namespace LBIK
{
    public class IKCCD : IKProcessor
    {
        protected IKSolver mSolver = new IKSolverCCD();

        public override IKSolver GetIKSolver()
        {
            return mSolver;
        }
    }
}
