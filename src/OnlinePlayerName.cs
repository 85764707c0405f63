/*
 * Shows the owner name from the parent's PhotonView, passed through ArabicFixer.Fix, for remote
 * players in the "Online" scene; otherwise the object destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;
using ArabicSupport;
public class OnlinePlayerName : Photon.PunBehaviour
{
    public Text PlayerName;
    // Use this for initialization
    void Awake()
    {
		if (Application.loadedLevelName != "Online" || gameObject.transform.parent.gameObject.GetComponent<PhotonView>().isMine) {

			Destroy (this.gameObject);		

		} else {
			PlayerName.text = ArabicFixer.Fix(gameObject.transform.parent.gameObject.GetComponent<PhotonView>().owner.name, false, false);


		}

    }
}
