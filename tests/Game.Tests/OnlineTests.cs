/*
 * Exercises the online lobby and room flow of NetWearkManegar against a scripted Photon host:
 * connecting, listing and searching rooms, creating public and private rooms, voice, a drag race
 * finish list, the owner's car look on other clients, a custom road shared through the room, and
 * weather. The constructor registers the map prefabs and the "Online" scene builder, so every Open
 * rebuilds the manager from scratch and lets one frame pass so it can connect. Scene wires each
 * inspector field of the manager to throwaway UI objects and keeps the manager in the static net,
 * which every helper reads. Tests call the manager's public methods, advance time with Host.Frame
 * or Host.Run, then assert, and each ends by checking that no exception was logged.
 */
using System.Collections.Generic;
using System.Linq;
using ArabicSupport;
using ExitGames.Client.Photon;
using RoadSystem;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static RoadScene;

public class OnlineTests : GameTest
{
    /// <summary>
    /// Reassigned each time the "Online" scene is built, so it always refers to the manager from
    /// the most recent Open.
    /// </summary>
    static NetWearkManegar net;
    /// <summary>
    /// The city car-change object from Car.City; OtherPlayersSeeTheOwnersLook points its instance
    /// at the spawned car so CarHandling can tune that car.
    /// </summary>
    static RCCCarChange change;

    public OnlineTests()
    {
        // With the prefab at 1, the 0 that CreateRoomsAndVoice reads on the spawned car can only
        // come from the game changing it after spawn.
        Car.Prefab().GetComponent<RCCCarControllerV2>().maxSkidSoundVolume = 1;
        RegisterPieces();
        // Map templates under NewMaps/; the joins expect CityPrefap(Clone) for map 1 and
        // Desert_2oN(Clone) for map 4.
        foreach (var map in new[] { "CityPrefap", "Desert_2oN" }) Prefab("NewMaps/" + map);
        // Host.LoadScene("Online") runs Scene each time, so no state is carried from one Open to
        // the next except PlayerPrefs and statics.
        Host.SceneBuilders["Online"] = Scene;
    }

    /// <summary>
    /// Named after the second path segment, e.g. "NewMaps/CityPrefap" gives CityPrefap, and left
    /// inactive so the registered template never runs its own scripts; the path needs at least one
    /// slash.
    /// </summary>
    static GameObject Prefab(string path) { var go = UI(path.Split('/')[1], null, false); Resources.Register(path, go); return go; }
    /// <summary>
    /// worldPositionStays is false so the child takes its parent's space; the object is active
    /// unless on is false.
    /// </summary>
    static GameObject UI(string name, Transform parent = null, bool on = true)
    {
        var go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent, false);
        go.SetActive(on);
        return go;
    }
    static Text Label(string name, string text = "") { var t = UI(name).AddComponent<Text>(); t.text = text; return t; }
    /// <summary>
    /// A list-item template: component T plus one child Text, which is the Text that Texts later
    /// reads from the spawned copies.
    /// </summary>
    static GameObject Item<T>(string path) where T : Component { var go = Prefab(path); go.AddComponent<T>(); UI("Text", go.transform).AddComponent<Text>(); return go; }

    // The "Online" scene: the lobby's NetWearkManegar with its inspector fields, the city camera rig, the map-10 builder.
    static void Scene()
    {
        change = Car.City();
        BuildScene();
        var go = new GameObject("NetWearkManegar");
        // Kept inactive while its fields are filled, so the manager's start-up code runs only at
        // the activation below, with every reference in place.
        go.SetActive(false);
        go.tag = "TrafficCar";
        go.AddComponent<PhotonView>().viewID = 1;
        net = go.AddComponent<NetWearkManegar>();
        // An inactive weather object whose UnistormScript points back at this manager; it goes
        // into SetItActive, which the join test expects to be switched on.
        var sky = Sky(go);
        (net.xNet, net.UserName, net.RoomNameText, net.RoomNameForSearch, net.PlayersNunmbersInRoom) = (net, Label("UserName", "Ahmad"), Label("RoomName"), Label("Search"), Label("Players", "4"));
        net.PrivateRoomName = UI("PrivateRoomName").AddComponent<InputField>();
        (net.SearchObject, net.ParintOfSearch, net.ParintOfList, net.RoomListObject, net.CreatRoomObject, net.ParintOfListPlayerList) =
            (UI("Search"), UI("SearchList"), UI("RoomList"), UI("Rooms"), UI("CreateRoom"), UI("LobbyPlayers"));
        (net.UIcAMERA, net.MultiPlayerCanvas, net.MultiPlayerCanvasTwo, net.MultiPlayerCanvasTwox, net.SkidMark) = (UI("UICamera"), UI("Canvas1"), UI("Canvas2"), UI("Canvas3"), UI("SkidMarks"));
        (net.Loading, net.NoRoomNameTest, net.NoRoomNameTest1, net.PlayerListObject) = (UI("Loading", null, false), UI("NoName", null, false), UI("NoName1", null, false), UI("PlayerListObject", null, false));
        // ScoreList sits under an inactive FinishPanel, so the drag race test reads the panel's
        // state through PlayerScoreList's parent.
        net.PlayerScoreList = UI("ScoreList", UI("FinishPanel", null, false).transform);
        (net.RoomObject, net.PlayerList) = (Item<JoinRoomButton>("UI/RoomItem"), Item<Image>("UI/PlayerItem"));
        // Points at x = 0, 10, 20 and 30; JoinFromTheList expects player ID 3 at (30, 1, 0), the
        // fourth point raised by 1 on y.
        net.SpoinPoint = Enumerable.Range(0, 4).Select(i => UI("Spawn" + i).transform).ToArray();
        for (int i = 0; i < 4; i++) net.SpoinPoint[i].position = new Vector3(10 * i, 0, 0);
        net.SetItActive = new[] { sky };
        // Index 0 must hold the Toggle, because Create sets voice on or off through VchatObj[0].
        net.VchatObj = new[] { UI("VoiceToggle").AddComponent<Toggle>().gameObject, UI("VoiceIcon"), UI("Voice").AddComponent<ExitGames.Demos.DemoPunVoice.VoiceDemoUI>().gameObject };
        net.ChatMenu = UI("Chat").AddComponent<NamePickNewGui>();
        (net.builderUi, net.MapsLoader) = (ui, builder.gameObject);
        builder.gameObject.SetActive(false);
        go.SetActive(true);
    }

    /// <summary>
    /// The one frame lets the manager start and connect before the test goes on.
    /// </summary>
    static void Open() { Host.LoadScene("Online"); Host.Frame(); }
    /// <summary>
    /// "M" is the map number and "W" the weather number, as the manager reads them from a room.
    /// </summary>
    static Hashtable Props(int map, int weather) => new Hashtable { { "M", map }, { "W", weather } };
    /// <summary>
    /// Text of every active Text under list, in hierarchy order; inactive children are left out.
    /// </summary>
    static string[] Texts(GameObject list) => list.GetComponentsInChildren<Text>().Select(t => t.text).ToArray();
    static object Room(string key) => PhotonNetwork.room.customProperties[key];
    /// <summary>
    /// Each block's name, position and rotation joined into one string, so a host's road and a
    /// joiner's road compare as strings.
    /// </summary>
    static string Road() => string.Join(" | ", builder.blocks.Select(b => $"{b.name} {b.transform.position} {b.transform.eulerAngles}"));
    /// <summary>
    /// Fills the create form as the lobby UI would, then calls CreateRoomIS; for a public room the
    /// typed name is ignored and the room becomes "Room N".
    /// </summary>
    static void Create(string name, bool isPrivate, int map = 1, int weather = 1, bool voice = true)
    {
        (net.RoomNameText.text, net.VchatObj[0].GetComponent<Toggle>().isOn) = (name, voice);
        net.RoomChoise(isPrivate); net.SetMapNumper(map); net.SetWeatherNumper(weather);
        net.CreateRoomIS();
    }
    /// <summary>
    /// The frame lets the list fill; returns the first item, or null when the list is empty.
    /// </summary>
    static JoinRoomButton Listed(string search) { net.GetRooms(search); Host.Frame(); return net.ParintOfList.GetComponentInChildren<JoinRoomButton>(); }
    /// <summary>
    /// WeatherFollowsTheOwner activates one of these with a null manager to check the offline case.
    /// </summary>
    static GameObject Sky(GameObject net) { var go = UI("UniStorm", null, false); go.AddComponent<UniStormMobileWeatherSystem_C>(); go.AddComponent<UnistormScript>().Netx = net; return go; }
    /// <summary>
    /// Start hour, atmosphere thickness and forecaster code from the first weather system found:
    /// the triple the weather asserts compare.
    /// </summary>
    static (float, float, int) Sky() { var c = Object.FindObjectOfType<UniStormMobileWeatherSystem_C>(); return (c.startTimeHour, c.atmosphereThickness, c.weatherForecaster); }

    [Fact] // Connect, list and search rooms, join from an item: map, spawn, announce, lobby gone, others' name tags, lobby list refresh, leave
    public void JoinFromTheList()
    {
        GameObject announced = null;
        // Subscribed before Open so the static event catches the local car when the manager spawns
        // it.
        NetWearkManegar.CarInstantiated += c => announced = c;
        Open();
        Assert.Equal((true, "Ahmad", "Ahmad"), (PhotonNetwork.connected, PhotonNetwork.playerName, PlayerPrefs.GetString("playerName")));
        // The trailing names are players already inside; the room created with false, Secret, is
        // left out of the list.
        PhotonNetwork.AddRoom("Desert Drift", 6, true, Props(3, 2), "Sara");
        PhotonNetwork.AddRoom("City Night", 4, true, Props(1, 3), "Omar", "Ali");
        PhotonNetwork.AddRoom("Secret", 4, false, Props(1, 1), "Zed");
        Listed("");
        // Items read "name : players / max": Desert Drift holds 1 of 6 and City Night 2 of 4.
        Assert.Equal(new[] { "Desert Drift : 1 / 6", "City Night : 2 / 4" }, Texts(net.ParintOfList));
        Listed("City");
        // After a "City" search, a search for "xmx" still shows exactly one item, City Night, and
        // that item is the one joined below.
        var item = Listed("xmx");
        Assert.Single(Texts(net.ParintOfList));
        Assert.Equal(("City Night", 1, 3), (item.RoomName, item.MapNumper, item.WeatherNum));
        net.RoomNameForSearch.text = "Drift";
        // SearchRooms reads the search field and fills the separate search list, not the room
        // list.
        net.SearchRooms(); Host.Frame();
        Assert.Equal("Desert Drift", net.ParintOfSearch.GetComponentInChildren<JoinRoomButton>().RoomName);

        // City Night already holds two players, so the local player becomes ID 3 and takes map 1
        // and weather 3 from the room's M and W.
        item.JoinRoom();
        var car = net.PlayerV;
        Assert.Equal(("City Night", 3, 1, 3), (PhotonNetwork.room.name, PhotonNetwork.player.ID, net.MapNumber, net.WeatherNumber));
        Assert.Same(car, announced);
        Assert.True(car.name == Car.Name + "(Clone)" && car.GetComponent<PhotonView>().isMine);
        Assert.Equal(new Vector3(30, 1, 0), car.transform.position);
        Assert.NotNull(GameObject.Find("CityPrefap(Clone)"));
        // Joining hides the lobby UI, the camera and the search, and shows the loading screen and
        // the weather object.
        Assert.False(net.RoomListObject.activeSelf || net.SearchObject.activeSelf || net.MultiPlayerCanvas.activeSelf || net.UIcAMERA.activeSelf);
        Assert.True(net.Loading.activeSelf && net.SetItActive[0].activeSelf);
        Assert.Equal("Ahmad", net.ChatMenu.ChatUserName);
        // After three seconds the lobby canvases are destroyed, not just hidden, which is why the
        // Unity null check is used; in a public room one's own car gets no voice recorder and no
        // name tag.
        Host.Run(3.1f);
        Assert.False(net.MultiPlayerCanvas || net.MultiPlayerCanvasTwox);
        Assert.Null(car.GetComponent<PhotonVoiceRecorder>());
        Assert.Null(car.GetComponentInChildren<OnlinePlayerName>());

        var sara = PhotonNetwork.AddPlayer("سارة");
        // A car spawned for another player gets, three seconds later, a name tag holding the
        // Arabic name shaped by ArabicFixer, and the lobby player list shows the room's players in
        // join order.
        var other = PhotonNetwork.InstantiateFor(sara, Car.Path(), Vector3.zero, Quaternion.identity);
        Host.Run(3f);
        Assert.Equal(ArabicFixer.Fix("سارة", false, false), other.GetComponentInChildren<OnlinePlayerName>().PlayerName.text);
        Assert.Equal(new[] { "Omar", "Ali", "Ahmad", "سارة" }, Texts(net.ParintOfListPlayerList));
        // Leaving disconnects fully, and City Night drops back to its two earlier players.
        net.DisConnect();
        Assert.False(PhotonNetwork.inRoom || PhotonNetwork.connected);
        Assert.Equal(3, PhotonNetwork.GetRoomList().Single(r => r.name == "City Night").playerCount);
        Assert.Empty(Host.Exceptions);
    }

    [Fact] // Create public ("Room N") and private rooms (no name; voice on; voice off announced), join a private room by name (not there yet, then there)
    public void CreateRoomsAndVoice()
    {
        Open();
        // The typed name "A" is ignored: the listed room is "Room N" with four seats and the
        // chosen map 2 and weather 3 in M and W, and the create form closes.
        Create("A", false, 2, 3);
        var listed = PhotonNetwork.GetRoomList().Single();
        Assert.Matches(@"^Room \d+$", listed.name);
        Assert.Equal((4, (object)2, (object)3), ((int)listed.maxPlayers, listed.customProperties["M"], listed.customProperties["W"]));
        Assert.False(net.CreatRoomObject.activeSelf);
        // Disconnect followed by Open rebuilds the scene and reconnects between cases.
        net.DisConnect(); Open();

        // A private room with an empty name shows the first warning and creates nothing.
        Create("", true);
        Assert.True(net.NoRoomNameTest.activeSelf && !PhotonNetwork.inRoom);
        // Voice on: the private room stays off the list, VC reads "EN", voice connects within a
        // second and the car gets a recorder.
        Create("Friends", true);
        Host.Run(1.1f);
        Assert.Empty(PhotonNetwork.GetRoomList());
        Assert.Equal(("Friends", "EN"), (PhotonNetwork.room.name, (string)Room("VC")));
        Assert.True(PhotonVoiceNetwork.connected && net.Loading.activeSelf);
        Assert.NotNull(net.PlayerV.GetComponent<PhotonVoiceRecorder>());
        net.DisConnect(); Open();

        // Voice off is announced as VC "OFF", with no voice connection and no recorder on the car.
        Create("Quiet", true, 1, 1, false);
        Host.Run(1.1f);
        Assert.Equal("OFF", (string)Room("VC"));
        Assert.True(!PhotonVoiceNetwork.connected && net.Loading.activeSelf);
        Assert.Null(net.PlayerV.GetComponent<PhotonVoiceRecorder>());
        net.DisConnect(); Open();

        // Joining by name with an empty field shows the second warning; a name with no such room
        // yet joins nothing, and once Secret exists the third try gets in as player 2 with its map
        // 4 and weather 2, the desert map, skid marks off and voice taken from its VC.
        net.joinPrivateRoom();
        Assert.True(net.NoRoomNameTest1.activeSelf);
        net.PrivateRoomName.text = "Secret";
        net.joinPrivateRoom(); Host.Frame();
        PhotonNetwork.AddRoom("Secret", 4, false, new Hashtable { { "M", 4 }, { "W", 2 }, { "VC", "EN" } }, "Zed");
        net.joinPrivateRoom(); Host.Run(1.1f);
        Assert.Equal(("Secret", 2, 4, 2), (PhotonNetwork.room.name, PhotonNetwork.player.ID, net.MapNumber, net.WeatherNumber));
        Assert.NotNull(GameObject.Find("Desert_2oN(Clone)"));
        Assert.False(net.SkidMark.activeSelf || net.RoomListObject.activeSelf);
        Assert.Equal(0f, net.PlayerV.GetComponent<RCCCarControllerV2>().maxSkidSoundVolume);
        Assert.True(PhotonVoiceNetwork.connected && net.Loading.activeSelf);
        Assert.Empty(Host.Exceptions);
    }

    [Fact] // A private drag race (map 8): hidden room, lobby list refreshes until the start signal, finish order winner first, kick everyone
    public void DragRaceStartFinishAndKick()
    {
        Open();
        // Map 8 makes the room closed and hidden right away and shows the lobby's player list.
        Create("Drag", true, 8);
        Assert.False(PhotonNetwork.room.open || PhotonNetwork.room.visible);
        Assert.True(net.PlayerListObject.activeSelf);
        // Before the start signal the list keeps refreshing, so Sara shows up after three seconds.
        PhotonNetwork.AddPlayer("Sara");
        Host.Run(3.1f);
        Assert.Equal(new[] { "Ahmad", "Sara" }, Texts(net.ParintOfListPlayerList));
        net.SendRBCStart();
        Assert.True(net.StartMatchNow);
        // After SendRBCStart the list stops refreshing: Omar joins but never appears.
        PhotonNetwork.AddPlayer("Omar");
        Host.Run(3.1f);
        Assert.Equal(new[] { "Ahmad", "Sara" }, Texts(net.ParintOfListPlayerList));

        // The finish panel stays hidden while only another player has finished; once the local
        // player crosses, it lists the order so far, the winner first with extra text and a yellow
        // row.
        net.FinishLine("Sara"); Host.Frame();
        Assert.False(net.PlayerScoreList.transform.parent.gameObject.activeSelf);
        net.FinishLine("Ahmad"); Host.Frame();
        Assert.Equal(new[] { "1. Sara  ﻖﻨﻜﻟﺍ", "2. Ahmad" }, Texts(net.PlayerScoreList));
        Assert.Equal(Color.yellow, net.PlayerScoreList.GetComponentInChildren<Image>().color);
        // Later finishers are appended in finishing order.
        net.FinishLine("Omar"); Host.Frame();
        Assert.Equal(new[] { "1. Sara  ﻖﻨﻜﻟﺍ", "2. Ahmad", "3. Omar" }, Texts(net.PlayerScoreList));

        // before keeps the old reference for the Unity null check: the kick call destroys the
        // manager within two frames and leaves the room while staying connected.
        var before = net;
        net.PlayerMasterPlayerIsfuckCall(); Host.Frame(); Host.Frame();
        Assert.False(before);
        Assert.True(PhotonNetwork.connected && !PhotonNetwork.inRoom);
        Assert.Empty(Host.Exceptions);
    }

    [Fact] // The owner's saved paint, plates, decals, wheels and tuning show on the copy another player's client holds
    public void OtherPlayersSeeTheOwnersLook()
    {
        var colors = new SaveMyGameData.ColorSaveData();
        // Saved under the car's name as the garage would; the 0.35 and 0.15 arguments come back
        // below as front and rear suspension.
        colors.saveColore(Car.Name, new Color(0.2f, 0.4f, 0.6f), 0, 0.5f, 0.7f, Color.white, 0.5f, 0.35f, 0.15f, 1, 0, 2, 4);
        colors.CarSaveText(Car.Name + "Text", new SaveMyGameData.SaveTexting { rearCarNumberEN = "123", rearCarCharEN = "ABC", FrontText = "FAST",
            RearText = "SLOW", STextWindowsColor = "#FF0000", LightColor = "#00FF00" });
        var data = new DecalSaveLoad.DecalSaveData();
        // One decal at (0.5, 1, 0), scale 2, in slot 3.
        data.serializeDecalS(Car.Name + "Decal", new List<DecalSaveLoad.Decalsserialization> { new(new Vector3(0.5f, 1, 0), Quaternion.identity, Vector3.one * 2, "#0000FF", 3) });
        // Wheel data is read from Car.Wheels, then set to widths 255 front and 275 rear and rims 5
        // and 7 before saving.
        var wheels = data.DeserializeWheels(Car.Wheels, true);
        (wheels.FrontRearWheelWidth, wheels.RimNunAndCamber) = (new Vector2(255, 275), new Vector2(5, 7));
        data.serializeWheels(Car.Name + "Wheels", wheels);
        data.CarTuningsSerialization("Drift", new DecalSaveLoad.CarTuning { motorTorque = 900, DriftPwoer = 3, Antiroll = 5000, SuspensionSpring = 40000, FStiffness = 1.5f });
        // TuningKey picks the tuning saved under "Drift".
        PlayerPrefs.SetString("TuningKey", "Drift");
        NetWearkManegar.CarInstantiated += c => change.instance = c;
        Open();
        var tuning = UI("CarHandling", null, false);
        var handling = tuning.AddComponent<CarHandling>();
        // Every Slider field of CarHandling gets its own slider by reflection, so none is null
        // when the object is activated.
        foreach (var f in typeof(CarHandling).GetFields().Where(f => f.FieldType == typeof(Slider))) f.SetValue(handling, UI(f.Name, tuning.transform).AddComponent<Slider>());
        handling.RCCCarChang = change;
        tuning.SetActive(true);
        Create("Show", false);
        var sara = PhotonNetwork.AddPlayer("Sara");
        Host.Run(3.5f);
        var copy = PhotonNetwork.CopyFor(sara, net.PlayerV);
        // The prefs are wiped before the copy settles, so whatever the copy shows must come over
        // the network rather than from this client's saves.
        PlayerPrefs.DeleteAll();
        Host.Run(3f);

        var (rcc, texts, decals) = (copy.GetComponent<RCCCarControllerV2>(), copy.GetComponent<CarTexts>(), copy.GetComponent<DecalCarManager>());
        var paint = copy.GetComponent<ColorPickerTester>().CarBodyMehs.GetComponent<MeshRenderer>().sharedMaterial.color;
        Assert.Equal(new Color(0.2f, 0.4f, 0.6f), new Color(paint.r, paint.g, paint.b));
        // The FT decal and the front plate holder are off on the copy.
        Assert.False(decals.FT.activeSelf || texts.FrontCarCharEN.transform.parent.parent.gameObject.activeSelf);
        // The rear plate number and letters are repeated on the front plate.
        Assert.Equal(new[] { "123", "ABC", "123", "ABC", "FAST", "SLOW" }, new[] { texts.rearCarNumberEN, texts.rearCarCharEN, texts.FrontCarNumberEN,
            texts.FrontCarCharEN, texts.FrontText, texts.RearText }.Select(t => t.text));
        Assert.Equal(new[] { 0.35f, 0.35f, 0.15f, 0.15f }, rcc.allWheelColliders.Select(w => w.suspensionDistance));
        // A remote copy carries no dashboard.
        Assert.False(rcc.dashBoard);
        var projector = decals.DecalRunTime.a_Projector[0];
        Assert.Equal((new Vector3(0.5f, 1, 0), Vector3.one * 2, 3), (projector.transform.localPosition, projector.transform.localScale, projector.uv1RectangleIndex));
        // One width per wheel, in wheel order: front pair 255, rear pair 275.
        Assert.Equal(new[] { 255, 255, 275, 275 }, texts.TireSizex.Select(t => t.width));
        Assert.Equal((5, 7), (texts.rimsManagers.rimNum, texts.rimsManagers.RearrimNum));
        Assert.Equal((900f, 3f, 5000f), (rcc.engineTorque, rcc.DriftPwoer, rcc.antiRoll));
        Assert.Equal((40000f, 1.5f), (rcc.RearRightWheelCollider.suspensionSpring.spring, rcc.RearRightWheelCollider.forwardFriction.stiffness));
        Assert.Empty(Host.Exceptions);
    }

    [Fact] // The players already in a room see the joiner's saved paint and plates on the joiner's car
    public void PlayersAlreadyThereSeeTheJoinersLook()
    {
        new SaveMyGameData.ColorSaveData().saveColore(Car.Name, new Color(0.2f, 0.4f, 0.6f), 0, 0.5f, 0.7f, Color.white, 0.5f, 0.35f, 0.15f, 1, 0, 4, 4);
        new SaveMyGameData.ColorSaveData().CarSaveText(Car.Name + "Text", new SaveMyGameData.SaveTexting { rearCarNumberEN = "123", FrontText = "FAST",
            STextWindowsColor = "#FF0000", LightColor = "#00FF00" });
        Open();
        PhotonNetwork.AddRoom("Show", 4, true, Props(1, 1), "Sara");
        // Joining Sara's room; Sara's copy of the local car must show the joiner's saved paint and
        // plates within 2.5 seconds.
        Listed("").JoinRoom();
        Host.Frame();
        var copy = PhotonNetwork.CopyFor(PhotonNetwork.playerList.First(p => p.name == "Sara"), net.PlayerV);
        Host.Run(2.5f);
        var paint = copy.GetComponent<ColorPickerTester>().CarBodyMehs.GetComponent<MeshRenderer>().sharedMaterial.color;
        Assert.Equal(new Color(0.2f, 0.4f, 0.6f), new Color(paint.r, paint.g, paint.b));
        var texts = copy.GetComponent<CarTexts>();
        Assert.Equal(("123", "FAST"), (texts.rearCarNumberEN.text, texts.FrontText.text));
        Assert.Empty(Host.Exceptions);
    }

    [Fact] // Map 10: player 1 shares its saved road "MapLoad" as "CM"; a player joining from the list builds the same road from "CM"
    public void CustomRoadTravelsAsCM()
    {
        // The road is saved under "Loop" and its first key is "Loop0", which MapLoad selects for
        // map 10.
        new BlockSerialize().SaveMap("Loop", new List<SerializeMap> { new("Start_Road-block", 0, false), new("Straight", 0, false),
            new("Curve", 0, true), new("Ramp", 11.25f, false), new("Straight", 0, false) });
        PlayerPrefs.SetString("MapLoad", "Loop0");
        Open();
        Create("Road", false, 10);
        Host.Run(0.5f);
        Assert.True(net.MapsLoader.activeSelf);
        // On map 10 the car faces 90 degrees on y.
        Assert.Equal(90f, net.PlayerV.transform.eulerAngles.y, 3);
        string road = Road();
        Assert.True(builder.blocks.Count == 5 && builder.blocks[2].flipped);
        // The 11.25-degree ramp lifts the fifth piece to about y 1.96, the spot RoadTests reaches
        // by hand.
        Assert.True((builder.blocks[4].transform.position - new Vector3(-20, 1.9616f, 39.6098f)).magnitude < 1e-3f);
        // After the disconnect and the wiped prefs, CM is the only source the joiner has for the
        // road.
        string cm = (string)Room("CM");
        net.DisConnect();
        PlayerPrefs.DeleteAll();

        Open();
        PhotonNetwork.AddRoom("Shared", 4, true, new Hashtable { { "M", 10 }, { "W", 1 }, { "CM", cm } }, "Host");
        Listed("").JoinRoom();
        Host.Run(0.5f);
        Assert.Equal(2, PhotonNetwork.player.ID);
        // The joiner's road matches the host's block by block.
        Assert.Equal(road, Road());
        Assert.Empty(Host.Exceptions);
    }

    [Fact] // SetCloud codes 1-4; the room owner applies its own choice, a joining player the owner's "W"; offline the last choice; GetWeather's names
    public void WeatherFollowsTheOwner()
    {
        Open();
        Create("Night", false, 1, 2);
        // Weather 2 at creation gives the owner start hour 23, thickness 0.3 and forecaster 6, and
        // W reads "2".
        Assert.Equal((23f, 0.3f, 6), Sky());
        Assert.Equal(("2", "ليل"), (Room("W").ToString(), net.GetWeather()));
        var storm = Object.FindObjectOfType<UnistormScript>();
        // Codes 1, 3 and 4 each set hour, thickness and forecaster; an unknown code such as 7
        // leaves the last values in place.
        storm.SetCloud(1); Assert.Equal((23f, 0.3f, 3), Sky());
        storm.SetCloud(3); Assert.Equal((10f, 1.2f, 3), Sky());
        storm.SetCloud(4); Assert.Equal((16f, 1.2f, 8), Sky());
        storm.SetCloud(7); Assert.Equal((16f, 1.2f, 8), Sky());
        var names = new[] { "نهار", "ليل ماطر", "ليل", "نهار ماطر", "نهار" };
        // Weather numbers 0 to 4 give the same names in the manager and in the weather script.
        for (int i = 0; i < 5; i++) { net.SetWeatherNumper(i); Assert.Equal((names[i], names[i]), (net.GetWeather(), storm.GetWeather())); }
        net.DisConnect(); Open();

        // The joiner's own choice of 2 gives way to the owner's W of 3, which yields 10, 1.2 and
        // 3, the same as SetCloud(3).
        net.SetWeatherNumper(2);
        PhotonNetwork.AddRoom("Rain", 4, true, Props(1, 3), "Host");
        Listed("").JoinRoom();
        Assert.Equal((10f, 1.2f, 3), Sky());

        Host.LoadScene("3_T_mapCity");
        // With no manager the weather script uses the last chosen number, 2, and gives the night
        // values from creation again.
        Sky(null).SetActive(true);
        Assert.Equal((23f, 0.3f, 6), Sky());
        Assert.Empty(Host.Exceptions);
    }
}
