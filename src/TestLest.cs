/*
 * Fills xmxx2 with copies of the xmx prefab, each labelled through its child "Text" with a fixed
 * prefix and a random number.
 */
using UnityEngine;
using UnityEngine.UI;
public class TestLest : MonoBehaviour {
	public GameObject xmx;
	public GameObject xmxx2;
	void Start () {
		// Both bounds are inclusive, so this makes 501 copies.
		for (int i = 0; i <= 500; i++) {
			GameObject CreateGameObjectPrfab = Instantiate (xmx, Vector3.zero, Quaternion.identity);
			// The int form of Random.Range excludes its upper bound, giving 1 to 9999998.
			CreateGameObjectPrfab.transform.Find ("Text").GetComponent<Text>().text = "sdhasjkhdjk"+ Random.Range (1, 9999999);
			CreateGameObjectPrfab.transform.parent = xmxx2.transform;
		}
	}
	
}
