// Stand-in for Final IK's full body biped IK (FullBodyBipedIK, its solver, effectors and limb mappings): the
// effectors and mappings hold what the scripts set; nothing is solved.
using System;
using UnityEngine;

namespace RootMotion.FinalIK
{
    public class FullBodyBipedIK : MonoBehaviour
    {
        public IKSolverFullBodyBiped solver = new IKSolverFullBodyBiped();

        // The solver uses the effectors' offsets once a frame and clears them; this happens before the frame's LateUpdates.
        void Update()
        {
            foreach (var e in new[] { solver.bodyEffector, solver.leftShoulderEffector, solver.rightShoulderEffector, solver.leftThighEffector, solver.rightThighEffector, solver.leftHandEffector, solver.rightHandEffector, solver.leftFootEffector, solver.rightFootEffector })
                e.positionOffset = Vector3.zero;
        }
    }

    [Serializable]
    public class IKSolverFullBodyBiped
    {
        public IKEffector bodyEffector = new IKEffector();
        public IKEffector leftShoulderEffector = new IKEffector();
        public IKEffector rightShoulderEffector = new IKEffector();
        public IKEffector leftThighEffector = new IKEffector();
        public IKEffector rightThighEffector = new IKEffector();
        public IKEffector leftHandEffector = new IKEffector();
        public IKEffector rightHandEffector = new IKEffector();
        public IKEffector leftFootEffector = new IKEffector();
        public IKEffector rightFootEffector = new IKEffector();
        public IKMappingLimb leftArmMapping = new IKMappingLimb();
        public IKMappingLimb rightArmMapping = new IKMappingLimb();
    }

    [Serializable]
    public class IKEffector
    {
        public Transform bone;
        public Transform target;
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public float positionWeight;
        public float rotationWeight;
        public Vector3 positionOffset;
    }

    [Serializable]
    public class IKMappingLimb
    {
        public float weight = 1f;
    }
}
