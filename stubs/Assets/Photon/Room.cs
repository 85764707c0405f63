// Stand-in for Photon PUN 1 (classic): rooms as kept in this process, their options and custom properties.
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;

public class RoomInfo
{
    public string name { get; internal set; }
    public byte maxPlayers { get; internal set; }
    public virtual int playerCount { get; internal set; }
    public bool open { get; set; } = true;
    public bool visible { get; set; } = true;
    public Hashtable customProperties { get; internal set; } = new Hashtable();
}

public class Room : RoomInfo
{
    internal List<PhotonPlayer> players = new List<PhotonPlayer>();
    /// <summary>Buffered RPCs (view, method, arguments), sent again to players who join later.</summary>
    internal List<(int view, string method, object[] args)> buffered = new List<(int, string, object[])>();
    string[] lobbyProperties;
    int lastActor;

    internal Room(string name, byte maxPlayers, bool visible, Hashtable properties, string[] lobbyProperties)
    {
        this.name = name;
        this.maxPlayers = maxPlayers;
        this.visible = visible;
        this.lobbyProperties = lobbyProperties ?? new string[0];
        if (properties != null) SetCustomProperties(properties, null, false);
    }

    public override int playerCount => players.Count;

    /// <summary>Merges the given properties into the room's.</summary>
    public bool SetCustomProperties(Hashtable propertiesToSet, Hashtable expectedValues, bool webForward)
    {
        foreach (var p in propertiesToSet) customProperties[p.Key] = p.Value;
        return true;
    }

    /// <summary>Puts a player in the room with the next actor number.</summary>
    internal PhotonPlayer Enter(PhotonPlayer p)
    {
        p.ID = ++lastActor;
        players.Add(p);
        return p;
    }

    /// <summary>The room as its lobby lists it: with the properties named for the lobby only.</summary>
    internal RoomInfo Listing()
    {
        var info = new RoomInfo { name = name, maxPlayers = maxPlayers, playerCount = playerCount, open = open, visible = visible };
        foreach (var key in lobbyProperties.Where(k => customProperties.ContainsKey(k))) info.customProperties[key] = customProperties[key];
        return info;
    }
}

public class RoomOptions
{
    public Hashtable customRoomProperties;
    public string[] customRoomPropertiesForLobby;
    public bool isVisible = true;
    public byte maxPlayers;
}

public class TypedLobby
{
    public static readonly TypedLobby Default = new TypedLobby();
}

namespace ExitGames.Client.Photon
{
    /// <summary>Photon's hashtable: a missing key reads as null.</summary>
    public class Hashtable : Dictionary<object, object>
    {
        public new object this[object key]
        {
            get => TryGetValue(key, out var value) ? value : null;
            set => base[key] = value;
        }
    }
}
