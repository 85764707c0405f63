/*
 * Room list entry that keeps one room's name, map and weather, and when pressed asks the network
 * manager to join that room.
 */
using UnityEngine;
using UnityEngine.UI;

public class JoinRoomButton : MonoBehaviour {


	public NetWearkManegar netWearkManegar;
	public string RoomName;
	public int MapNumper;
	public int WeatherNum;
	public Text roomN;
	void Awake () {
		netWearkManegar = GameObject.FindGameObjectWithTag ("TrafficCar").GetComponent<NetWearkManegar> ();

	}
	
	public void JoinRoom()
	{
		netWearkManegar.Loopy (RoomName,MapNumper,WeatherNum);
	}
}
