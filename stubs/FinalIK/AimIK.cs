// Stand-in for FinalIK's AimIK (RootMotion.FinalIK), written from what cNpcCtrl calls: it turns
// the aimed transform toward the target by the weight. No bone chain is solved.
using System;
using UnityEngine;

namespace RootMotion.FinalIK
{
    [Serializable]
    public class IKSolverAim
    {
        /// <summary>The transform that is aimed, such as a gun's muzzle.</summary>
        public Transform transform;
        public Transform target;
        public float IKPositionWeight = 1f;
    }

    public class AimIK : MonoBehaviour
    {
        public IKSolverAim solver = new IKSolverAim();
        [NonSerialized]
        Quaternion? pose;

        /// <summary>Each frame the aimed transform starts from its own pose, then turns toward the target by the weight.</summary>
        void LateUpdate()
        {
            Transform aimed = solver.transform;
            if (aimed == null)
            {
                return;
            }
            pose ??= aimed.localRotation;
            aimed.localRotation = pose.Value;
            if (solver.target != null)
            {
                Quaternion toTarget = Quaternion.LookRotation(solver.target.position - aimed.position, Vector3.up);
                aimed.rotation = Quaternion.Slerp(aimed.rotation, toTarget, solver.IKPositionWeight);
            }
        }
    }
}
