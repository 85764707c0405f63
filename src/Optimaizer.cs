/*
 * Stores the chosen "Optimaizer" setting and reloads the scene; when it is 1, outside "00_Lang",
 * an XFrameManager is enabled.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Optimaizer : MonoBehaviour {

	public void EnableObtimaizer(int opt){
		PlayerPrefs.SetInt("Optimaizer",opt);
		// Reloading the scene lets OnEnable run again under the new setting.
		SceneManager.LoadScene(SceneManager.GetActiveScene().name);

	}
	void OnEnable(){

		if (PlayerPrefs.GetInt("Optimaizer",0) == 1) {
			if (SceneManager.GetActiveScene ().name != "00_Lang") {

				if (SceneManager.GetActiveScene ().name == "Online") {

					// In "Online" the component comes from the fourth SetItActive entry of the
					// network manager, not the main camera.
					GameObject.Find("_NetworkManegar").GetComponent<NetWearkManegar>().SetItActive[3].GetComponent<XFrameEffect.XFrameManager> ().enabled = true;

				} else {
					Camera.main.GetComponent<XFrameEffect.XFrameManager> ().enabled = true;

				}

					
			}
		}
	}




}
