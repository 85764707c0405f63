// Stand-in for Realistic Car Controller v2's cameras (and the game's RCC_CameraNew): holders of what the scripts
// set; they follow nothing.
using UnityEngine;

public class RCCCamManager : MonoBehaviour
{
    /// <summary>The camera mode, 0 to 5 (3 is the interior view).</summary>
    public int cameraChangeCount;
    public Transform target;
    public GameObject wheelCamera;
    public ThirdPersonCamera.CameraController characterCamera;

    /// <summary>The next camera mode, after the last the first.</summary>
    public void ChangeCamera() { cameraChangeCount = (cameraChangeCount + 1) % 6; }
}

public class RCCCarCamera : MonoBehaviour
{
    public Transform playerCar;
}

public class RCC_CameraNew : MonoBehaviour
{
    public Transform playerCar;
}
