// Stand-in for Final IK's full body biped IK (FullBodyBipedIK, its solver, effectors and limb mappings): the
// effectors and mappings hold what the scripts set; nothing is solved.
using System;
using UnityEngine;

namespace RootMotion.FinalIK
{
    public class FullBodyBipedIK : MonoBehaviour
    {
        public IKSolverFullBodyBiped solver = new IKSolverFullBodyBiped();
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
        // The solver would add this each update and clear it; here it just accumulates.
        public Vector3 positionOffset;
    }

    [Serializable]
    public class IKMappingLimb
    {
        public float weight = 1f;
    }
}
