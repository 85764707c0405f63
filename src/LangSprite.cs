/*
 * On Awake, swaps the Image sprite for EnSprite when the saved Lang value is 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class LangSprite : MonoBehaviour
{

    public Sprite EnSprite;
    int Lang;

    // Use this for initialization
    void Awake()
    {

        Lang = PlayerPrefs.GetInt("Lang");
        if (Lang == 1)
        {

            gameObject.GetComponent<Image>().sprite = EnSprite;

        }


    }




}
