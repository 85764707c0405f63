using UnityEngine;

/// <summary>
/// On the character root "PlayerMe": what the character's walking controls and network sync go by.
/// CharacterManager seats and unseats it, InteriorScript turns position sync off while it sits in
/// another player's car, and OptionsMenu picks joystick or touch walking.
/// </summary>
public class CharacterInput : MonoBehaviour
{
    /// <summary>Walking input is read only on foot.</summary>
    public bool GetInpot = true;
    /// <summary>Control mode 4 walks with the on-screen joystick.</summary>
    public bool IsJoystic;
    /// <summary>The position follows the network except while seated as a passenger.</summary>
    public bool SyncPos = true;
    /// <summary>The car this character belongs to.</summary>
    public GameObject pcar;
    /// <summary>Orbit camera shown while a passenger in another player's car.</summary>
    public GameObject InteriorCam;
}
