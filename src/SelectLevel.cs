/*
 * Saves the chosen type under "SelectYourLevel" in PlayerPrefs.
 */
using UnityEngine;

public class SelectLevel : MonoBehaviour {

	public void SelectYourLevel(int type)
	{
		PlayerPrefs.SetInt ("SelectYourLevel", type);
	}
}
