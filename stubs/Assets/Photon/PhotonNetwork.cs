// Stand-in for Photon PUN 1 (classic): PhotonNetwork in one process. Connecting succeeds; rooms are kept here;
// callbacks go by name to the behaviours of this client's world; RPCs reach this client's view and the other
// players' copies of it present in the process. The calls marked "Stand-in" play the other players for tests.
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using UnityEngine;

public static class PhotonNetwork
{
    static PhotonPlayer localPlayer;
    static List<Room> rooms = new List<Room>();
    /// <summary>RPCs sent to a player whose client has no copy of the view yet; they arrive once it has.</summary>
    static List<(PhotonPlayer to, int view, string method, object[] args)> undelivered = new List<(PhotonPlayer, int, string, object[])>();
    static int lastViewId;
    static Queue<int> spawnIds;
    static int spawnOwner, spawnClient;
    static string spawnPrefab;

    public static bool connected { get; private set; }
    public static PhotonPlayer player => localPlayer ?? (localPlayer = new PhotonPlayer(-1, ""));
    public static string playerName { get => player.name; set => player.name = value; }
    public static Room room { get; private set; }
    public static bool inRoom => room != null;
    public static bool isMasterClient => inRoom && room.players[0] == player;
    public static PhotonPlayer[] playerList => inRoom ? room.players.ToArray() : new PhotonPlayer[0];
    public static int countOfPlayers => rooms.Sum(r => r.playerCount) + (connected && !inRoom ? 1 : 0);
    public static double time => Time.realtimeSinceStartup;

    public static bool ConnectUsingSettings(string gameVersion) => connected = true;

    /// <summary>Leaves the room, if in one, and the server.</summary>
    public static void Disconnect()
    {
        if (inRoom)
        {
            room.players.Remove(player);
            if (room.playerCount == 0) rooms.Remove(room);
        }
        room = null;
        player.ID = -1;
        connected = false;
    }

    public static RoomInfo[] GetRoomList() => rooms.Where(r => r.visible).Select(r => r.Listing()).ToArray();

    public static bool JoinOrCreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
    {
        if (!rooms.Any(r => r.name == roomName))
            rooms.Add(new Room(roomName, roomOptions.maxPlayers, roomOptions.isVisible, roomOptions.customRoomProperties, roomOptions.customRoomPropertiesForLobby));
        return JoinRoom(roomName);
    }

    /// <summary>Joins a room that exists, is open and not full (the scripts implement no failure callback).</summary>
    public static bool JoinRoom(string roomName)
    {
        var r = rooms.FirstOrDefault(x => x.name == roomName);
        if (r == null || !r.open || r.maxPlayers > 0 && r.playerCount >= r.maxPlayers) return false;
        room = r;
        r.Enter(player);
        SendToScene("OnJoinedRoom");
        return true;
    }

    /// <summary>Instantiates the prefab from Resources, its views owned by the local player with new viewIDs.</summary>
    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group) =>
        Spawn(prefabName, null, player.ID, 0, null, position, rotation);

    /// <summary>Stand-in: another player joins the current room; OnPhotonPlayerConnected goes to the scene.</summary>
    public static PhotonPlayer AddPlayer(string name)
    {
        var p = room.Enter(new PhotonPlayer(0, name));
        foreach (var b in room.buffered) undelivered.Add((p, b.view, b.method, b.args));
        SendToScene("OnPhotonPlayerConnected", p);
        return p;
    }

    /// <summary>Stand-in: another player leaves; OnPhotonPlayerDisconnected goes to the scene, then its objects go.</summary>
    public static void RemovePlayer(PhotonPlayer p)
    {
        room.players.Remove(p);
        SendToScene("OnPhotonPlayerDisconnected", p);
        foreach (var v in Object.FindObjectsOfType<PhotonView>())
            if (v.client == p.ID || v.client == 0 && v.ownerId == p.ID) Object.Destroy(v.gameObject);
    }

    /// <summary>Stand-in: another player's network object in this client's world (isMine false), with new viewIDs.</summary>
    public static GameObject InstantiateFor(PhotonPlayer owner, string prefabName, Vector3 position, Quaternion rotation) =>
        Spawn(prefabName, null, owner.ID, 0, null, position, rotation);

    /// <summary>
    /// Stand-in: the copy of one of our objects that another player's client holds: same viewIDs and owner, isMine
    /// false. The RPCs sent to that player for it so far arrive at it now.
    /// </summary>
    public static GameObject CopyFor(PhotonPlayer holder, GameObject ours)
    {
        var views = ours.GetComponentsInChildren<PhotonView>(true);
        var copy = Spawn(views[0].prefab, views[0].prefab == null ? ours : null, views[0].ownerId, holder.ID,
            views.Select(v => v.viewID), ours.transform.position, ours.transform.rotation);
        foreach (var u in undelivered.Where(u => u.to == holder).ToArray())
        {
            undelivered.Remove(u);
            Deliver(u.to, u.view, u.method, u.args);
        }
        return copy;
    }

    /// <summary>Stand-in: a room held by other players, listed (if visible) with all its properties, and joinable.</summary>
    public static Room AddRoom(string name, byte maxPlayers, bool visible, Hashtable properties, params string[] playerNames)
    {
        var r = new Room(name, maxPlayers, visible, properties, properties.Keys.Select(k => k.ToString()).ToArray());
        foreach (var n in playerNames) r.Enter(new PhotonPlayer(0, n));
        rooms.Add(r);
        return r;
    }

    internal static PhotonPlayer Find(int id) => inRoom ? room.players.FirstOrDefault(p => p.ID == id) : null;

    /// <summary>Gives a view made while Spawn instantiates its network identity.</summary>
    internal static void Claim(PhotonView v)
    {
        if (spawnIds == null || spawnIds.Count == 0) return;
        v.viewID = spawnIds.Dequeue();
        v.ownerId = spawnOwner;
        v.client = spawnClient;
        v.prefab = spawnPrefab;
    }

    static GameObject Spawn(string prefabName, GameObject original, int owner, int client, IEnumerable<int> ids, Vector3 position, Quaternion rotation)
    {
        var source = original ?? Resources.Load<GameObject>(prefabName);
        spawnIds = new Queue<int>(ids ?? source.GetComponentsInChildren<PhotonView>(true).Select(v => owner * 1000 + ++lastViewId).ToArray());
        spawnOwner = owner;
        spawnClient = client;
        spawnPrefab = prefabName;
        try { return Object.Instantiate(source, position, rotation); }
        finally { spawnIds = null; }
    }

    /// <summary>Callbacks go to every behaviour of this client's world (IEnumerator ones start as coroutines).</summary>
    static void SendToScene(string callback, params object[] args)
    {
        foreach (var mb in Object.FindObjectsOfType<MonoBehaviour>())
        {
            var v = mb.GetComponentInParent<PhotonView>();
            if (v == null || v.client == 0) Host.Send(mb, callback, args);
        }
    }

    internal static void RPC(PhotonView view, string method, PhotonTargets target, object[] args)
    {
        var sender = view.client == 0 ? player : Find(view.client);
        var master = inRoom ? room.players[0] : player;
        bool toOthers = target != PhotonTargets.MasterClient;
        if (target == PhotonTargets.MasterClient ? sender == master : target != PhotonTargets.Others && target != PhotonTargets.OthersBuffered)
            Call(view.gameObject, method, args);
        if (!inRoom) return;
        foreach (var p in room.players.ToArray())
            if (p != sender && (toOthers || p == master)) Deliver(p, view.viewID, method, args);
        if (target == PhotonTargets.AllBuffered || target == PhotonTargets.OthersBuffered || target == PhotonTargets.AllBufferedViaServer)
            room.buffered.Add((view.viewID, method, args));
    }

    /// <summary>To the player's client's view of that viewID, or kept until that client has one.</summary>
    static void Deliver(PhotonPlayer to, int viewID, string method, object[] args)
    {
        var views = Object.FindObjectsOfType<PhotonView>().Where(v => v.viewID == viewID && (to == player ? v.client == 0 : v.client == to.ID)).ToArray();
        foreach (var v in views) Call(v.gameObject, method, args);
        if (views.Length == 0 && to != player) undelivered.Add((to, viewID, method, args));
    }

    /// <summary>Calls the [PunRPC] method on every behaviour of the object that has it.</summary>
    static void Call(GameObject go, string method, object[] args)
    {
        foreach (var mb in go.GetComponents<MonoBehaviour>())
            if (Host.FindMessage(mb.GetType(), method, args.Length)?.IsDefined(typeof(PunRPC), true) == true) Host.Send(mb, method, args);
    }
}
