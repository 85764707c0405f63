using UnityEngine;

/// <summary>
/// Holds no state or behaviour; the constructor, Start and Update below are all empty.
/// </summary>
public class CarCustomizationScript : MonoBehaviour {


	public CarCustomizationScript(){
	}
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
