/*
 * Shows or hides StopSine according to the passed flag.
 */
using UnityEngine;

public class DesableColl : MonoBehaviour {


	public GameObject StopSine;


	public void DesableCollx(bool Desable)
	{
		StopSine.SetActive(Desable);

	}
}
