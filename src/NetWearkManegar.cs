/*
 * Runs the Photon multiplayer lobby and match setup: it connects on start, creates public or
 * private rooms that carry map "M" and weather "W" properties, lists and filters rooms into
 * clickable entries, and joins them. When a join completes, OnJoinedRoom reads the room's
 * properties, loads the map, spawns the chosen car over the network and takes down the lobby
 * canvases. Voice chat is settled through the room property "VC" in private rooms and through the
 * DeleteVoice RPC in public ones. Other RPCs start the match, build the finish board and send
 * every client back to the "Online" scene. Lobby calls set shared fields such as MapNumber,
 * RoomIsPrivate and RefreshNow before the join, and the callbacks read them after it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using ArabicSupport;
public class NetWearkManegar : Photon.PunBehaviour {

	/// <summary>
	/// Passed to ConnectUsingSettings as the game version, so this client only meets clients that
	/// connect with the same string.
	/// </summary>
	private string Version = "v1.4.1";

	[SerializeField]
	public Transform[] SpoinPoint;


	public GameObject[] SetItActive;
	public Text UserName;
	public Text RoomNameText;
	public GameObject SearchObject;
	public GameObject ParintOfSearch;
	public GameObject ParintOfList;
	public GameObject RoomObject;
	public GameObject PlayerList;
	public GameObject ParintOfListPlayerList;
	public GameObject PlayerListObject;
	public GameObject CreatRoomObject;
	public GameObject RoomListObject;
	public GameObject PlayerScoreList;
	public GameObject finishObject;
	public GameObject UIcAMERA;
	public string PlayerCar = "Bmw";
	public string[] CarRes;
	public GameObject MultiPlayerCanvas;
	public GameObject MultiPlayerCanvasTwo;
	public GameObject MultiPlayerCanvasTwox;
	public NamePickNewGui ChatMenu;
	public GameObject SkidMark;
	public GameObject MapsLoader;
	public GameObject NoRoomNameTest;
	public GameObject NoRoomNameTest1;
	public RoadSystem.BuilderUI builderUi;
	public GameObject Loading;
	public GameObject[] VchatObj;
	/// <summary>
	/// Copied into RemoteRoomName once a room is joined, which replaces the room name that Loopy or
	/// joinPrivateRoom stored there.
	/// </summary>
	public string MapIs = "تطعيس";
	public delegate void OnCarInstantiated(GameObject Car);
	/// <summary>
	/// Raised with the local car right after PhotonNetwork.Instantiate spawns it in OnJoinedRoom,
	/// and only when a subscriber exists.
	/// </summary>
	public static event OnCarInstantiated CarInstantiated;
	public int MyCar;
	public NetWearkManegar xNet;
	public Toggle Tafjeer;
	public Toggle HightWay;

	private int MaximamPlayesr;

	[HideInInspector]
	public int MapNumber;
	[HideInInspector]
	public int WeatherNumber;
	private bool RoomIsPrivate;
	public GameObject PrivateRoomMenu;
	public GameObject RoomsMenuList;
   public GameObject scroler;

	public InputField PrivateRoomName;
	private string  LastName;

	public Text RoomNameForSearch;
	public GameObject PlayerV;
	public string RemoteRoomName;
	private int RemoteMapNumber;
	public Text TimerDragRacing;
	private float timeLeft = 200f;
	private bool IsStart = true;
	private bool EnabelCounter;
	[HideInInspector]
	public bool StartMatchNow;
	/// <summary>
	/// Names in the order their PlayerFinished RPCs arrived, which gives the order shown on the
	/// score board.
	/// </summary>
	private List<string> PlayersArrays = new List<string>();
	private bool enableRpC;
	private int positionNumber;
	private int newPos;
	/// <summary>
	/// Keeps PlayerListRefresh repeating while true; StartMatch clears it.
	/// </summary>
	private bool RefreshNow = true;
	/// <summary>
	/// Counts PlayerFinished calls starting from 1, so after n finishes it holds n + 1.
	/// </summary>
	private int PlayersNumperInt = 1;
	public Text PlayersNunmbersInRoom;
	public GameObject StartingMatch;
	void Start(){
		AudioListener.volume = 1f;

		// Car prefab paths under Resources; MyCar indexes this array, so valid car numbers run
		// from 0 to 106.
		CarRes = new string[] {
			"MyCars/AB_Chevy_Caprice_14_WFL",//0
			"MyCars/Nissan_350z_O_WFL",//1
			"MyCars/Victraf",//2
			"MyCars/Toyota_Hilux_Double_WFL",//3
			"MyCars/AB_Chevy_Tahoe_15_WFL",//4
			"MyCars/Yukon_08_WFL",//5
			"MyCars/AB_Hilux_16'_WFL",//6
			"MyCars/Accent",//7
			"MyCars/RGH_Lumina_SS_WFL",//8
			"MyCars/AB_Ford_F150_15_WFL",//9
			"MyCars/Toyota_Camry_WFL",//10
			"MyCars/AB_Toyota_Land_Cruiser_16_WFL",//11
			"MyCars/AB_SkyLineGTR2000_WFL", //12
			"MyCars/AB_Hyundai_Sonata_15_WFL", //13
			"MyCars/AB_Land_Cruiser_PickUp_WFL", //14
			"MyCars/AB_Cadillac_Escalde_13_WFL", //15
			"MyCars/AB_GMC_Bhbhane_WFL", //16
			"MyCars/AB_Nissan_280Z_WFL", //17
			"MyCars/Nissan_Patrol_08_WFL", //18
			"MyCars/AB_GMC_Yukon_15_WFL", //19
			"MyCars/AB_Toyota_Land_Cruiser_70_WFL", //20
			"MyCars/AB_Nissan_DDsn_WFL", //21
			"MyCars/AB_Jeep_Grand_Cherokee_15_WFL", //22
			"MyCars/AB_Mercedes_G_Class_WFL", //23
			"MyCars/AB_Lexus_LX570_16", //24
			"MyCars/Nissan_DDsn_Single_WFL", //25
			"MyCars/Toyota_LC_Standard_WFL", //26
			"MyCars/Chevy_Cruze", //27
			"MyCars/AB_GMC_Sierra_13", //28
			"MyCars/Nissan_Patrol_14", //29
			"MyCars/Toyota_Corolla_13", //30
			"MyCars/boznemer", //31
			"MyCars/dodgechallenger", //32
			"MyCars/ford_taurus", //33
			"MyCars/Kia_Optima_15_WFL", //34
			"MyCars/Toyota_Yaris_WFL", //35
			"MyCars/Nissan_Sunny_11_WFL", //36
			"MyCars/Hyundai_Elantra_WFL", //37
			"MyCars/GMC_Sierra_15_Single_WFL", //38
			"MyCars/Honda_Accord_9", //39
			"MyCars/GTR_71_25K", //40
			"MyCars/KIA_Cadenza_14", //41
			"MyCars/Dodge_Charger_15", //42
			"MyCars/Toyota_Camry_11_WFL", //43
			"MyCars/Toyota_Sequoia_WFL", //44
			"MyCars/AB_Hyundai_Genesis_WFL", //45
			"MyCars/AB_Nissan_Patrol_gr_y60_WFL", //46
			"MyCars/AB_Toyota_Avalon", //47
			"MyCars/AB_Range_land_Rover_WFL", //48
			"MyCars/Toyota_FJ_Crusier_16_WFL", //49
			"MyCars/AB_Nissan_VTC", //50 
			"MyCars/Maybach_Edited", //51
			"MyCars/Dodge_Ram_Edited", //52
			"MyCars/Camry_2005_Edited", //53
			"MyCars/chev_selv_edited", //54
			"MyCars/chev_camaro_2015_edited", //55
			"MyCars/Ford_Mustang_GT_Edited", //56
			"MyCars/CHE_Imapala_Edited", //57
			"MyCars/Chrysler2012_Edited", //58
			"MyCars/Rolls_Royce_Edited", //59
			"MyCars/Toyota_Hillux_11_WFL", //60
			"MyCars/h3MedBack", //61
			"MyCars/H3_Peakup", //62
			"MyCars/Lexus_IS350_FSport_Exterior", //63
			"MyCars/toyota_gt86", //64
			"MyCars/Kia_Cadenza_17_WFL", //65
			"MyCars/Camry2002",//66 
			"MyCars/TOYOTA HIACE",//67
			"MyCars/Porsche_Cayman_GT4_Edited_5.3_Scale", //68
			"MyCars/Nissan_GTR_Edited_120_Scale",//69
			"MyCars/Dodge_Charger_SRT8_Edited_4.5_scale",//70
			"MyCars/Lamborghini_Aventador_Edited_1.2_scale",//71
			"MyCars/Ferrari_599GTO_46_Scale",//72
			"MyCars/BMW_M5_F10_Edited_4.5_Scale",//73
			"MyCars/Truck_Edited_1.3_Scale",//74
			"MyCars/Chev_Aveo_2009_edited",//75
			"MyCars/Toyota_corolla_edited",//76
			"MyCars/FJ_Police",//77
			"MyCars/Ford_police",//78
			"MyCars/BNO_petrol_pickup_Final",//79
			"MyCars/BNO_Cruze_2016",//80
			"MyCars/2011_Holden_Cruze_Edited",//81
			"MyCars/Hyundai_Sonata_12",//82
			"MyCars/Chevrolet_Cruze_15",//83
			"MyCars/Hyundai_Azera_12",//84
			"MyCars/Hyundai_Sonata_09",//85
			"MyCars/Nissan Silvia S15x",//86
			"MyCars/charger_1970",//87
			"MyCars/c63amg 1",//88
			"MyCars/Dr190eF",//89
			"MyCars/carxx",//90
			"MyCars/cadillac XTS",//91
			"MyCars/Dodge_B-SeriesX",//92
			"MyCars/2016_Nissan_Altima",//93
			"MyCars/1995 BMW M5 E34O",//94
			"MyCars/2006 mitsubishi lancer",//95
			"MyCars/Caprice SS 2016final",//96
			"MyCars/Honda_Accord_17x",//97
			"MyCars/kia optima 2017HQxxx",//98
			"MyCars/kia optima 2017HQxxxx",//99
			"MyCars/AB_Mercedes_G63_AMG_6x6_Th3 (2)",//100
			"MyCars/RealisticCar01_LOD0",//101
			"MyCars/Lorry",//102
			"MyCars/mitsubishi evolution",//103
			"MyCars/Gtr SkyLine 2002 lod1",//104
			"MyCars/superban2008",//105
			"MyCars/gmc_syclone_911"//106
		};
		// PlayerPrefs.GetInt returns 0 when the key is missing, so with no saved car the first
		// entry is used.
		MyCar = PlayerPrefs.GetInt ("CurrntCar");

		ConnectNetowrk ();

	}

	/// <summary>
	/// Called from Start, so the UserName text must already be filled in when the scene starts; the
	/// name is sent to Photon and also saved to PlayerPrefs.
	/// </summary>
	public void ConnectNetowrk()
	{
		PhotonNetwork.playerName = UserName.text;
		PlayerPrefs.SetString ("playerName", UserName.text);
		PhotonNetwork.ConnectUsingSettings (Version);

	}

	/// <summary>
	/// Turns the saved "weather" code into one of four labels: codes 1, 2 and 3 each have their own
	/// label, and every other value, including 0 when nothing was saved, gets the last one.
	/// </summary>
	public string GetWeather()
	{
		int weatherCode = PlayerPrefs.GetInt ("weather");
		if(weatherCode == 1)
			return "ليل ماطر";
		else if(weatherCode == 2)
			return "ليل";
		else if(weatherCode == 3)
			return "نهار ماطر";
		else 
			return "نهار";
	}






	public void CountOfPlayers()
	{
		Debug.Log (PhotonNetwork.countOfPlayers);
	}

	public void SetMapNumper(int mapNum)
	{
		MapNumber = mapNum;
	}
	/// <summary>
	/// Keeps the code in memory for the room properties and also saves it to PlayerPrefs, which is
	/// where GetWeather reads it.
	/// </summary>
	public void SetWeatherNumper(int weatherNum)
	{
		WeatherNumber = weatherNum;
		PlayerPrefs.SetInt ("weather", weatherNum);
	}
	/// <summary>
	/// Creates a listed room, or joins one if a room with that name already exists; it does nothing
	/// while already in a room.
	/// </summary>
	public void CreatRoom()
	{
		if (!PhotonNetwork.inRoom) {

			// int.Parse throws if the player count text is not a whole number, and the byte cast
			// below keeps only the low 8 bits, so for example 300 becomes 44.
			MaximamPlayesr = int.Parse (PlayersNunmbersInRoom.text);

			ExitGames.Client.Photon.Hashtable customRoomProperties = new ExitGames.Client.Photon.Hashtable () {
				{
					"M",
					MapNumber
				},
				{
					"W",
					WeatherNumber
				}
			};
			// Listing "M" and "W" for the lobby is what lets GetRooms and SearchRooms read map and
			// weather from RoomInfo before joining.
			string[] CustomProperteIs = new string[] {
				"M",
				"W"
			};
			PhotonNetwork.playerName = UserName.text;
			PlayerPrefs.SetString ("playerName", UserName.text);
			RoomOptions roomOptions = new RoomOptions () {
				customRoomProperties = customRoomProperties, 
				customRoomPropertiesForLobby = CustomProperteIs, 
				isVisible = true, 
				maxPlayers = (byte)MaximamPlayesr
			};
			string RoomNameIS;
			// A name shorter than 2 characters is replaced with "Room " plus a random number from
			// 0 to 99999, for example "Room 4821".
			if (RoomNameText.text.Length < 2) {
				RoomNameIS = "Room " + Random.Range (0, 100000).ToString ();
			} else {
				RoomNameIS = RoomNameText.text;
			}

			PhotonNetwork.JoinOrCreateRoom (RoomNameIS, roomOptions, TypedLobby.Default);
			CreatRoomObject.SetActive (false);

			// Map 10 also starts builderUi.Sendm, but only on this public path, after the join
			// request has been sent.
			if (MapNumber == 10) {
				StartCoroutine (builderUi.Sendm ());
			}
		}
	}
	/// <summary>
	/// Private rooms are created invisible, so they never show in GetRooms or SearchRooms and can
	/// only be reached by typing the exact name into joinPrivateRoom.
	/// </summary>
	public void CreatPrivateRoom()
	{
		// An empty name shows the warning object and stops, so no room is created.
		if (RoomNameText.text == string.Empty || RoomNameText.text == null) {
			NoRoomNameTest.SetActive (true);
		} else {

			if (!PhotonNetwork.inRoom) {

				MaximamPlayesr = int.Parse (PlayersNunmbersInRoom.text);

				ExitGames.Client.Photon.Hashtable customRoomProperties = new ExitGames.Client.Photon.Hashtable () {
					{
						"M",
						MapNumber
					},
					{
						"W",
						WeatherNumber
					}
				};
				string[] CustomProperteIs = new string[] {
					"M",
					"W"
				};
				PhotonNetwork.playerName = UserName.text;
				PlayerPrefs.SetString ("playerName", UserName.text);
				RoomOptions roomOptions = new RoomOptions () {
					customRoomProperties = customRoomProperties, 
					customRoomPropertiesForLobby = CustomProperteIs, 
					isVisible = false, 
					maxPlayers = (byte)MaximamPlayesr
				};
				string RoomNameIS = RoomNameText.text;

				PhotonNetwork.JoinOrCreateRoom (RoomNameIS, roomOptions, TypedLobby.Default);
				CreatRoomObject.SetActive (false);
				// Map 8 opens the player list here and starts its 3-second refresh loop.
				if (MapNumber == 8) {
					PlayerListObject.SetActive (true);
					RefreshNwo (true);
				}
			}
			if (MapNumber == 10) {
				StartCoroutine (builderUi.Sendm ());
			}
			// Started whenever a name was given, even if already in a room; it waits for the join
			// before it sets "VC".
			StartCoroutine (waitVC ());
		}
	}
	/// <summary>
	/// Runs only for the creator of a private room, through CreatPrivateRoom; the first toggle in
	/// VchatObj decides between starting voice and removing voice components from PlayerV.
	/// </summary>
	IEnumerator waitVC()
	{
		
		yield return new WaitUntil (() => PhotonNetwork.inRoom == true);
		if (VchatObj [0].GetComponent<Toggle> ().isOn) {


												
			VchatObj [2].GetComponent<ExitGames.Demos.DemoPunVoice.VoiceDemoUI> ().ConnectV ();
			ExitGames.Client.Photon.Hashtable VchatFalgIS = new ExitGames.Client.Photon.Hashtable () {
				{
					"VC",
					"EN"
				}
			};
			// Sets "VC" to "EN", which private joiners check in OnJoinedRoom before they call
			// ConnectV themselves.
			PhotonNetwork.room.SetCustomProperties (VchatFalgIS, null, false);
		
		}else{
			// Players in the room wait for "VC" before going on, so voice off is announced too.
			PhotonNetwork.room.SetCustomProperties (new ExitGames.Client.Photon.Hashtable () { { "VC", "OFF" } }, null, false);
			Destroy (PlayerV.GetComponent<PhotonVoiceRecorder> ());
			Destroy (PlayerV.GetComponent<PhotonVoiceSpeaker> ());
			Destroy (PlayerV.GetComponent<AudioSource> ());
		}

	}
	public void RoomChoise(bool room)
	{
		RoomIsPrivate = room;
	}
	/// <summary>
	/// Picks the private or public create path from the flag last set by RoomChoise.
	/// </summary>
	public void CreateRoomIS()
	{
		if (RoomIsPrivate) {
			CreatPrivateRoom ();
		} else {
			CreatRoom ();
		}
	}
	/// <summary>
	/// Swaps between the private room panel and the room list with its scroller; true shows the
	/// private panel.
	/// </summary>
	public void PrivateRoomMenuAction(bool Action)
	{
		
		if (Action) {
			PrivateRoomMenu.SetActive (true);
			RoomsMenuList.SetActive (false);
            scroler.SetActive(false);
        } else {
			PrivateRoomMenu.SetActive (false);
			RoomsMenuList.SetActive (true);
            scroler.SetActive(true);
        }
	}
	/// <summary>
	/// Joins a hidden room by exact name and marks RoomIsPrivate, so OnJoinedRoom then waits for
	/// the room's "VC" property.
	/// </summary>
	public void joinPrivateRoom()
	{
		if (PrivateRoomName.text == string.Empty || PrivateRoomName.text == null) {
			NoRoomNameTest1.SetActive (true);
		} else {
			
			
			if (!PhotonNetwork.inRoom) {
				RoomIsPrivate = true;
				PhotonNetwork.playerName = UserName.text;
				PlayerPrefs.SetString ("playerName", UserName.text);
				PlayerPrefs.SetString ("MapIs", PrivateRoomName.text);
				RemoteRoomName = PrivateRoomName.text;
				RefreshNwo (true);
				PhotonNetwork.JoinRoom (PrivateRoomName.text);
			}
			// JoinRoom does not finish at once, so this check right after it usually only passes
			// when the player was already in a room.
			if (PhotonNetwork.inRoom) {
				RoomListObject.SetActive (false);
				SearchObject.SetActive (false);
				if (MapNumber == 8) {
					PlayerListObject.SetActive (true);
				}
			}
			// The map number comes from joinPrivateRoomWaiting once the room is joined, because a
			// private joiner never sees the room in a list.
			StartCoroutine (joinPrivateRoomWaiting ());

		}
	}

	public IEnumerator joinPrivateRoomWaiting(){
		// The join completes later, or fails for a name no room has.
		yield return new WaitUntil(()=> PhotonNetwork.inRoom && PhotonNetwork.room.customProperties.ContainsKey("M") == true);
		// The wait already guarantees that "M" exists, so this check always passes; MapNumber 10
		// then triggers builderUi.Sendm on the joining side as well.
		if (PhotonNetwork.room.customProperties.ContainsKey ("M")) {
			MapNumber = int.Parse (PhotonNetwork.room.customProperties ["M"].ToString ());
			if (MapNumber == 10) {
				StartCoroutine (builderUi.Sendm ());
			}
		}
	}
	/// <summary>
	/// Rebuilds the room list from the lobby cache, keeping rooms whose names contain the filter;
	/// an empty filter matches every room.
	/// </summary>
	public void GetRooms(string name)
	{
		// "xmx" means: use the previous filter again. For example, GetRooms("ab") followed by
		// GetRooms("xmx") filters on "ab" again.
		if (name == "xmx") {
			name = LastName;
		}
		LastName = name;
		// Old entries are destroyed first so the list is not duplicated; Destroy takes effect at
		// the end of the frame.
		foreach(RectTransform child in ParintOfList.transform) {
			Destroy(child.gameObject);
		}		
		Debug.Log(PhotonNetwork.GetRoomList().Length);
		foreach (RoomInfo room in PhotonNetwork.GetRoomList ()) {
			if (room.name.Contains (name)) {
					
					GameObject RoomItem = Instantiate (RoomObject, Vector3.zero, Quaternion.identity);
				RoomItem.transform.Find ("Text").GetComponent<Text> ().text = ArabicFixer.Fix(room.name,false,false) + " : " + room.playerCount + " / " + room.maxPlayers;
					// Each entry is pointed at xNet, which replaces the manager that
					// JoinRoomButton.Awake found by tag.
					RoomItem.GetComponent<JoinRoomButton> ().netWearkManegar = xNet;
					RoomItem.GetComponent<JoinRoomButton> ().RoomName = room.name;
					// The item joins with the room's map and weather, as the lobby lists them.
					RoomItem.GetComponent<JoinRoomButton> ().MapNumper = int.Parse (room.customProperties ["M"].ToString ());
					RoomItem.GetComponent<JoinRoomButton> ().WeatherNum = int.Parse (room.customProperties ["W"].ToString ());

					// Assigning transform.parent keeps the world position, which is Vector3.zero
					// here.
					RoomItem.transform.parent = ParintOfList.transform;
			}

		}
	}
	/// <summary>
	/// Works like GetRooms, but takes its filter from the search text and fills the search
	/// container.
	/// </summary>
	public void SearchRooms()
	{
	
		foreach(RectTransform child in ParintOfSearch.transform) {
			Destroy(child.gameObject);
		}		
		Debug.Log(PhotonNetwork.GetRoomList().Length);
		foreach (RoomInfo room in PhotonNetwork.GetRoomList ()) {
			if (room.name.Contains (RoomNameForSearch.text)) {

				GameObject RoomItem = Instantiate (RoomObject, Vector3.zero, Quaternion.identity);
				RoomItem.transform.Find ("Text").GetComponent<Text> ().text = ArabicFixer.Fix(room.name,false,false) + " : " + room.playerCount + " / " + room.maxPlayers;
				RoomItem.GetComponent<JoinRoomButton> ().netWearkManegar = xNet;
				RoomItem.GetComponent<JoinRoomButton> ().RoomName = room.name;
				RoomItem.GetComponent<JoinRoomButton> ().MapNumper = int.Parse (room.customProperties ["M"].ToString ());
				RoomItem.GetComponent<JoinRoomButton> ().WeatherNum = int.Parse (room.customProperties ["W"].ToString ());

				RoomItem.transform.parent = ParintOfSearch.transform;
			}

		}
	}
	/// <summary>
	/// Runs on clients already in the room when someone joins; the local car then re-sends its
	/// data, decals and wheel data so the newcomer receives them, which needs PlayerV to be
	/// spawned.
	/// </summary>
	public override void OnPhotonPlayerConnected(PhotonPlayer player)
	{
		Debug.Log("Player Connected " + player.name);
		Debug.Log("....New Player iS joind");
		PlayerV.GetComponent<RCCCarControllerV2> ().ShareData ();
		PlayerV.GetComponent<RCCCarControllerV2> ().ShareDecals ();
		PlayerV.GetComponent<RCCCarControllerV2> ().SendWheelsDeta ();
		Resources.UnloadUnusedAssets ();

	}

	/// <summary>
	/// Disconnects from both the game service and the voice service.
	/// </summary>
	public void DisConnect()
	{
		PhotonNetwork.Disconnect ();
		PhotonVoiceNetwork.Disconnect ();
		Resources.UnloadUnusedAssets ();
	}
	public override void OnPhotonPlayerDisconnected(PhotonPlayer player)
	{
		Debug.Log("Player Disconnected " + player.name);
		Resources.UnloadUnusedAssets ();




	}
	/// <summary>
	/// Called when this client enters a room, whether it created the room or joined it. Map and
	/// weather always come from the room's properties, so they replace whatever the lobby set.
	/// </summary>
	public IEnumerator OnJoinedRoom()
	{
		Resources.UnloadUnusedAssets ();
		// int.Parse throws if "M" or "W" is missing, which only rooms created by this class
		// guarantee to have.
		MapNumber = int.Parse (PhotonNetwork.room.customProperties ["M"].ToString ());
		WeatherNumber = int.Parse (PhotonNetwork.room.customProperties ["W"].ToString ());
		enableRpC = true;
		// Takes the position last received through the ChangePos RPC.
		positionNumber = newPos;
		UIcAMERA.SetActive (false);
		RemoteRoomName = MapIs;
			// Each map number loads its own prefab from Resources; map 10 instead turns on
			// MapsLoader, map 8 and any unknown number load nothing, and map 4 also hides
			// SkidMark.
			if (MapNumber == 4) {
			GameObject map = Instantiate(Resources.Load("NewMaps/Desert_2oN",typeof(GameObject)))as GameObject;
			SkidMark.SetActive (false);
		} else if (MapNumber == 5) {
			GameObject map = Instantiate(Resources.Load("NewMaps/tafger_finaloN",typeof(GameObject)))as GameObject;
		} else if (MapNumber == 2) {
			GameObject map = Instantiate(Resources.Load("NewMaps/New_City_Update_07",typeof(GameObject)))as GameObject;
		}else if (MapNumber == 3) {
			GameObject map = Instantiate(Resources.Load("NewMaps/Desert_Level",typeof(GameObject)))as GameObject;
		}else if (MapNumber == 1) {
			GameObject map = Instantiate(Resources.Load("NewMaps/CityPrefap",typeof(GameObject)))as GameObject;
		}else if (MapNumber == 6) {
			GameObject map = Instantiate(Resources.Load("Enviroments/Env",typeof(GameObject)))as GameObject;
			// Map 6 loads the environment with its finish line switched off.
			map.transform.Find("FinishLine").gameObject.SetActive(false);
		}else if (MapNumber == 7) {
			GameObject map = Instantiate(Resources.Load("NewMaps/waterfrontMap",typeof(GameObject)))as GameObject;
		}else if (MapNumber == 9) {
			GameObject map = Instantiate(Resources.Load("NewMaps/NazlaoN",typeof(GameObject)))as GameObject;
		}else if (MapNumber == 10) {
			MapsLoader.SetActive (true);
		}else if (MapNumber == 11) {
			GameObject map = Instantiate(Resources.Load("NewMaps/Circle_Road_Final",typeof(GameObject)))as GameObject;
		}else if (MapNumber == 12) {
			GameObject map = Instantiate(Resources.Load("NewMaps/AirPort",typeof(GameObject)))as GameObject;
		}else if (MapNumber == 13) {
			GameObject map = Instantiate(Resources.Load("NewMaps/thaerStreetOn",typeof(GameObject)))as GameObject;
		}
		foreach(GameObject x in SetItActive)
		{
			x.SetActive (true);
		}
		// Players whose ID fits inside the spawn point array use the point at that index, and
		// anyone else gets a random point. For example, with 4 points, ID 2 uses point 2 and ID 5
		// gets a random point from 0 to 3.
		int RandomPos = Random.Range (0, SpoinPoint.Length);
		if (PhotonNetwork.player.ID <= SpoinPoint.Length-1) {
			RandomPos = PhotonNetwork.player.ID;
			// PhotonNetwork.Instantiate creates the car on every client, using the prefab path
			// from CarRes[MyCar].
			PlayerV = PhotonNetwork.Instantiate (CarRes [MyCar], SpoinPoint [RandomPos].position + Vector3.up, SpoinPoint [RandomPos].rotation, 0);
			if(CarInstantiated != null){
				CarInstantiated(PlayerV);
			}
		} else {
			PlayerV = PhotonNetwork.Instantiate (CarRes [MyCar], SpoinPoint [RandomPos].position + Vector3.up, SpoinPoint [RandomPos].rotation, 0);
			if(CarInstantiated != null){
				CarInstantiated(PlayerV);
			
			}
		}
		// Map 4 turns the car's skid sound volume down to zero.
		if (MapNumber == 4) {
			PlayerV.GetComponent<RCCCarControllerV2> ().maxSkidSoundVolume = 0;
		}
		MultiPlayerCanvas.SetActive (false);
		MultiPlayerCanvasTwo.SetActive (false);
		MultiPlayerCanvasTwox.SetActive (false);
		Resources.UnloadUnusedAssets ();
		ChatMenu.StartChat ();
		// On map 8 the master client closes and hides the room once it is inside, so nobody else
		// can join or find it.
		if (PhotonNetwork.isMasterClient && MapNumber == 8) {
			PhotonNetwork.room.open = false;
			PhotonNetwork.room.visible = false;
		}
		if (MapNumber == 10) {
			PlayerV.transform.rotation = Quaternion.Euler (0, 90, 0);
		}
		// Voice is first disconnected for everyone; after that, only private rooms whose "VC" is
		// "EN" reconnect it.
		PhotonVoiceNetwork.Disconnect ();
		if (RoomIsPrivate) {
			// Blocks until the creator's waitVC writes "VC"; until then the steps below, including
			// the loading screen, do not run.
			yield return new WaitUntil (() => PhotonNetwork.room.customProperties.ContainsKey ("VC") == true);

			if (PhotonNetwork.room.customProperties.ContainsKey ("VC")) {

				string VofChat = (string)PhotonNetwork.room.customProperties ["VC"];

				if (VofChat == "EN") {
					VchatObj [2].GetComponent<ExitGames.Demos.DemoPunVoice.VoiceDemoUI> ().ConnectV ();
				} 
			}
		} else {
			// Public rooms tell every client to strip voice from its own local car.
			GetComponent<PhotonView> ().RPC ("DeleteVoice", PhotonTargets.All);
		}
		Loading.SetActive (true);

		// A one-second pause with the loading screen shown, before the lobby canvases are
		// destroyed for good.
		yield return new WaitForSeconds (1);

		Destroy (MultiPlayerCanvas);
		Destroy (MultiPlayerCanvasTwo);
		Destroy (MultiPlayerCanvasTwox);
		Resources.UnloadUnusedAssets ();
	}
	/// <summary>
	/// Each client that receives this acts on its own PlayerV, so it needs its car to be spawned
	/// already.
	/// </summary>
	[PunRPC]
	public void DeleteVoice()
	{ 
		PhotonVoiceNetwork.Disconnect ();
		Destroy (PlayerV.GetComponent<PhotonVoiceRecorder> ());
		Destroy (PlayerV.GetComponent<PhotonVoiceSpeaker> ());
		Destroy (PlayerV.GetComponent<AudioSource> ());

		Resources.UnloadUnusedAssets ();
	}
	/// <summary>
	/// Joins a listed room. Map and weather are stored from the list entry before joining, and
	/// OnJoinedRoom later replaces them with the room's own values.
	/// </summary>
	public void Loopy(string RoomName,int mapNumber,int weatherNum)
	{
		if (!PhotonNetwork.inRoom) {
			PhotonNetwork.playerName = UserName.text;
			PlayerPrefs.SetString ("playerName", UserName.text);
			PlayerPrefs.SetString ("MapIs", RoomName);
			RemoteRoomName = RoomName;
			MapNumber = mapNumber;
			WeatherNumber = weatherNum;
			RefreshNwo (true);
			PhotonNetwork.JoinRoom (RoomName);
			if (mapNumber == 10) {
				StartCoroutine (builderUi.Sendm ());
			}

		}
		// Hides the list and search panels only when already in a room, because JoinRoom finishes
		// later.
		if (PhotonNetwork.inRoom) {
			RoomListObject.SetActive (false);
			SearchObject.SetActive (false);
		}
		Resources.UnloadUnusedAssets ();
	}

	/// <summary>
	/// Rebuilds the player list from PhotonNetwork.playerList, but only while in a room; outside a
	/// room it just unloads assets.
	/// </summary>
	public void GetPlayersInLoppy()
	{
		Resources.UnloadUnusedAssets ();
		if (PhotonNetwork.inRoom) {
			foreach (RectTransform child in ParintOfListPlayerList.transform) {
				Destroy (child.gameObject);
			}
			foreach (PhotonPlayer player in PhotonNetwork.playerList) {
				GameObject PlayerItem = Instantiate (PlayerList, Vector3.zero, Quaternion.identity);
				PlayerItem.transform.Find ("Text").GetComponent<Text> ().text = player.name;
				PlayerItem.transform.parent = ParintOfListPlayerList.transform;
			}
		}
	}
	/// <summary>
	/// Sets the loop flag, and when it is true starts a new refresh loop.
	/// </summary>
	public void RefreshNwo(bool refr)
	{
		RefreshNow = refr;
		if (refr) StartCoroutine (PlayerListRefresh ());
	}

	/// <summary>
	/// Redraws the player list, then waits 3 seconds and starts itself again until RefreshNow turns
	/// false.
	/// </summary>
	IEnumerator PlayerListRefresh()
	{
		GetPlayersInLoppy ();
		yield return new WaitForSeconds (3);
		if (RefreshNow) {
			StartCoroutine (PlayerListRefresh ());
		}
	}

	void Update () {
	}
	/// <summary>
	/// Tells every client, including this one, that playerName has finished, so all clients build
	/// the same finish order.
	/// </summary>
	public void FinishLine(string playerName) {
	photonView.RPC ("PlayerFinished", PhotonTargets.All,new object[]{playerName});


	}
	[PunRPC]
	void ChangePos(int pos)
	{
		
		newPos = pos;
		Debug.Log ("RPC IS WORK : " + pos);


	}
	/// <summary>
	/// Starts the match on every client through the StartMatch RPC.
	/// </summary>
	public void SendRBCStart()
	{
		photonView.RPC ("StartMatch", PhotonTargets.All);
	}
	[PunRPC]
	public void StartMatch()
	{
		// StartMatchNow is public for other scripts to read; clearing RefreshNow ends the player
		// list loop after its current wait.
		StartMatchNow = true;
		RefreshNow = false;
	}
	/// <summary>
	/// Records the finish and draws the score board once all but one player have finished, then
	/// draws it again on each later call.
	/// </summary>
	[PunRPC]
	public void PlayerFinished(string PlayerName)
	{
		PlayersArrays.Add (PlayerName);
		Debug.Log (PlayersNumperInt + " : " + PlayerName + "  " + PhotonNetwork.playerList.Length);
		// With 3 players, the first call has PlayersNumperInt 1, which is below 2, so no board
		// appears; the second call has 2, which reaches 2, so the board appears with both names.
		if (PlayersNumperInt >= PhotonNetwork.playerList.Length - 1 && PhotonNetwork.inRoom) {
			PlayerScoreList.transform.parent.gameObject.SetActive (true);
			foreach (RectTransform child in PlayerScoreList.transform) {
				Destroy (child.gameObject);
			}		
			// The first finisher's entry is colored yellow and gets extra text after the name; the
			// others are numbered from 2 upward in arrival order.
			int NumberOfPlayer = 1;
			foreach (string Player in PlayersArrays) {
				GameObject PlayerItem = Instantiate (PlayerList, Vector3.zero, Quaternion.identity);
				if (NumberOfPlayer == 1) {
					PlayerItem.GetComponent<Image> ().color = Color.yellow;
					PlayerItem.transform.Find ("Text").GetComponent<Text> ().text = NumberOfPlayer + ". " + Player + "  ﻖﻨﻜﻟﺍ";
					PlayerItem.transform.parent = PlayerScoreList.transform;
					NumberOfPlayer = 2;
				} else {
					PlayerItem.transform.Find ("Text").GetComponent<Text> ().text = NumberOfPlayer++ + ". " + Player;
					PlayerItem.transform.parent = PlayerScoreList.transform;
				}
				
				
				
			}
		} 
		// The count goes up after the check, so each call compares the number of earlier finishes
		// plus 1.
		PlayersNumperInt += 1;
	}
	/// <summary>
	/// Sends the RPC below to every client, including the sender.
	/// </summary>
	public void PlayerMasterPlayerIsfuckCall()
	{
		photonView.RPC ("PlayerMasterPlayerIsfuck", PhotonTargets.All);
	}
	[PunRPC]
	public void PlayerMasterPlayerIsfuck()
	{
		PhotonNetwork.Disconnect ();
		SceneManager.LoadScene ("Online");
	}
}
