/*
 * Sets the app's target frame rate on Awake to FrameRate, which is 30 unless the Inspector changes
 * it.
 */
using UnityEngine;

public class StaticFPS : MonoBehaviour {
	public int FrameRate = 30;
	void Awake()
	{
		Application.targetFrameRate = FrameRate;
	}
}
