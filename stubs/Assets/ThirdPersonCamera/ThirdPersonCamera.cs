// Stand-in for the Third Person Camera asset (CameraController, FreeForm): holders of what the scripts set.
using UnityEngine;

namespace ThirdPersonCamera
{
    public class CameraController : MonoBehaviour
    {
        public Transform target;
    }

    public class FreeForm : MonoBehaviour
    {
        public bool IsJoystic;
    }
}
