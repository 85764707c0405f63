// Stand-in for Realistic Car Controller v2's car switcher, mobile buttons, character controller and wheel
// collider component, with the game's additions: holders of what the scripts set and read.
using System.Collections;
using UnityEngine;

public class RCCCarChange : MonoBehaviour
{
    /// <summary>The current player car.</summary>
    public GameObject instance;
    public GameObject CharButtonEvnet;
}

public class RCCMobileButtons : MonoBehaviour
{
    public GameObject gasButton, brakeButton, handbrakeButton, boostButton;
}

public class RCCCharacterController : MonoBehaviour { }

public class RCCWheelCollider : MonoBehaviour
{
    /// <summary>The wheel type last applied.</summary>
    public int wheelsType;

    public IEnumerator values(int wheelsType)
    {
        this.wheelsType = wheelsType;
        yield break;
    }
}
