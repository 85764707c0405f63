/*
 * On Awake, keeps Traffic active when the TatweefOrNot preference is 1. Otherwise it destroys
 * Traffic, which cannot then be re-enabled.
 */
using UnityEngine;
public class DisableTraffic : MonoBehaviour
{

    public GameObject Traffic;

    // Use this for initialization
    public void Awake()
    {
        if (PlayerPrefs.GetInt("TatweefOrNot") == 1)
        {

            Traffic.SetActive(true);

        }

        else
        {

            Destroy(Traffic);


        }


    }


}
