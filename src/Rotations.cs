/*
 * A component that destroys itself on Awake, with an empty Update and an empty xmx handler.
 */
using UnityEngine;

public class Rotations : MonoBehaviour {
	Quaternion StartRoot;
	void Awake()
	{
		Destroy (this);

	}
	
	void Update () {
		
	}
	public void xmx(float value)
	{
	}
}
