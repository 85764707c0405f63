/*
 * Stores the language choice as 0 or 1; LangScripts and LangSprite read it in Awake.
 */
using UnityEngine;

public class LangSwitch : MonoBehaviour {

	// Use this for initialization
	void Awake () 
    {
	}

    public void Ar()
    {

        PlayerPrefs.SetInt("Lang",0);



    }

    public void En()
    {

        PlayerPrefs.SetInt("Lang", 1);
    }


}
