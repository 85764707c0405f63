/*
 * Plays full-screen movies through Handheld.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class vedioSplash : MonoBehaviour {
	void Awake()
	{
		// Only in the "00_Lang" scene. On the first run, while "IsFirstvb" is missing, it saves
		// control scheme 2 and marks the flag. Every time, it plays the intro movie with controls
		// hidden.
		if (Application.loadedLevelName == "00_Lang") {
			if (PlayerPrefs.GetInt ("IsFirstvb") == 0) {
				PlayerPrefs.SetInt ("control", 2);
				PlayerPrefs.SetInt ("IsFirstvb", 10);
			}
			Handheld.PlayFullScreenMovie ("Dalnovo logo for cars.mp4", Color.black, FullScreenMovieControlMode.Hidden);


		}

	}
	/// <summary>
	/// The first call plays the movie with controls hidden and sets "Firsttimevx". Later calls use
	/// CancelOnInput, so a touch stops playback.
	/// </summary>
	public void ShowVedio()
	{
		if (PlayerPrefs.GetInt ("Firsttimevx") == 0) {
			Handheld.PlayFullScreenMovie ("Gamers Day 2017_1.mp4", Color.black, FullScreenMovieControlMode.Hidden);
			PlayerPrefs.SetInt ("Firsttimevx", 2);
		} else {
			Handheld.PlayFullScreenMovie ("Gamers Day 2017_1.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput);
		}
	}
}
