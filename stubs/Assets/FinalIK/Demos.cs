// Stand-in for Final IK's third-person demo components (UserControlThirdPerson, CharacterThirdPerson) and for
// xharagsgsgs, the base of Testxmxsdk, which plays the demo's third-person animation base: holders, no motion.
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

    public class xharagsgsgs : MonoBehaviour
    {
        protected virtual void Start() { }
        protected virtual void LateUpdate() { }
    }
}
