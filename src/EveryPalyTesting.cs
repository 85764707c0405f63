/*
 * Drives Everyplay recording from the UI. StartRecoring toggles between starting and stopping,
 * while endRecording always stops. Stopping plays the last recording and swaps the Rec and StopRec
 * objects back. isRecord tracks which half of the toggle comes next.
 */
using UnityEngine;

public class EveryPalyTesting : MonoBehaviour {

	public GameObject Rec;
	public GameObject StopRec;
	private bool isRecord;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void StartRecoring()
	{
		if (!isRecord) {
			Everyplay.StartRecording();

			Rec.SetActive(false);
			StopRec.SetActive(true);

			isRecord = true;

		} else {

			Everyplay.StopRecording();
			Everyplay.PlayLastRecording();

			Rec.SetActive(true);
			StopRec.SetActive(false);
			isRecord = false;

		}

	}

	public void endRecording()
	{
		Everyplay.StopRecording();
		Everyplay.PlayLastRecording();

		Rec.SetActive(true);
		StopRec.SetActive(false);
		isRecord = false;
	}

	public void PauseRecording()
	{
		Everyplay.PauseRecording();
	}
	
	public void ResumeRecording()
	{
		Everyplay.ResumeRecording();
	}


	void EditVideo()
	{
		Everyplay.PlayLastRecording();
	}
	
	void ShareVideo()
	{
		Everyplay.ShowSharingModal();
	}

}
