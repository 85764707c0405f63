// Stand-in for Photon Voice (PUN Voice) and the Photon chat and voice demo classes the scripts call: they record
// what was asked and send or hear nothing.
using UnityEngine;

public class PhotonVoiceNetwork : MonoBehaviour
{
    public static bool connected;
    public static bool Connect() => connected = true;
    public static void Disconnect() => connected = false;
}

public class PhotonVoiceRecorder : MonoBehaviour { }
public class PhotonVoiceSpeaker : MonoBehaviour { }

/// <summary>The chat demo's name picker: StartChat connects the chat under the player's name.</summary>
public class NamePickNewGui : MonoBehaviour
{
    /// <summary>The name the chat was started with; null until StartChat.</summary>
    public string ChatUserName;
    public void StartChat() => ChatUserName = PhotonNetwork.playerName;
}

namespace ExitGames.Demos.DemoPunVoice
{
    public class VoiceDemoUI : MonoBehaviour
    {
        public void ConnectV() => PhotonVoiceNetwork.Connect();
    }
}
