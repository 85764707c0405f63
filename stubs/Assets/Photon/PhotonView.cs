// Stand-in for Photon PUN 1 (classic): the behaviours, views, players and RPC attribute the scripts use. A view
// knows its owner and which client's world holds it (this client's, or another player's copy in the process).
using UnityEngine;

namespace Photon
{
    public class MonoBehaviour : UnityEngine.MonoBehaviour
    {
        public PhotonView photonView => GetComponent<PhotonView>();
    }

    /// <summary>PUN's callbacks, sent by name to the scene's behaviours by PhotonNetwork.</summary>
    public class PunBehaviour : MonoBehaviour
    {
        public virtual void OnJoinedRoom() { }
        public virtual void OnPhotonPlayerConnected(PhotonPlayer newPlayer) { }
        public virtual void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer) { }
    }
}

public class PhotonView : Photon.MonoBehaviour
{
    /// <summary>The ID of the player whose client holds this object; 0 is this client.</summary>
    internal int client;
    /// <summary>The Resources name it was network-instantiated from (null for a scene view).</summary>
    internal string prefab;

    public PhotonView() { PhotonNetwork.Claim(this); }

    public int viewID { get; set; }
    public int ownerId { get; internal set; }
    public PhotonPlayer owner => PhotonNetwork.Find(ownerId);
    /// <summary>Owned by the local player (a scene view: by the master client) and held by this client.</summary>
    public bool isMine => client == 0 && (ownerId == PhotonNetwork.player.ID || ownerId == 0 && PhotonNetwork.isMasterClient);

    public void RPC(string methodName, PhotonTargets target, params object[] parameters) => PhotonNetwork.RPC(this, methodName, target, parameters);
}

public class PhotonPlayer
{
    internal PhotonPlayer(int id, string name) { ID = id; this.name = name; }
    public int ID { get; internal set; }
    public string name { get; internal set; }
}

public enum PhotonTargets { All, Others, MasterClient, AllBuffered, OthersBuffered, AllViaServer, AllBufferedViaServer }

[System.AttributeUsage(System.AttributeTargets.Method)]
public class PunRPC : System.Attribute { }
