// Stand-in for Final IK's third-person demo components (UserControlThirdPerson, CharacterThirdPerson, and
// CharacterAnimationThirdPerson, the animation base of CharacterAnimationThirdPersonIK): holders, no motion.
using UnityEngine;

namespace RootMotion.Demos
{
    public class UserControlThirdPerson : MonoBehaviour
    {
        public struct State
        {
            public bool setDown;
        }

        public Transform cam;
        public State state;
    }

    public class CharacterThirdPerson : MonoBehaviour { }

    public class CharacterAnimationThirdPerson : MonoBehaviour
    {
        protected virtual void Start() { }
        protected virtual void LateUpdate() { }
    }
}
