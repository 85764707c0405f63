/*
 * When the saved Lang value is 1, Awake switches this Text to EnText in the BEBAS font at
 * FontSizex. With LeftRight set it also aligns lower left. Any other value, including an unset
 * key, keeps the authored text.
 */
using UnityEngine;
using UnityEngine.UI;

public class LangScripts : MonoBehaviour
{

    public string EnText;
    Text TextUi;
    int Lang;
    public bool LeftRight;
    public int FontSizex = 64;

    // Use this for initialization
    void Awake()
    {
        Lang = PlayerPrefs.GetInt("Lang");
        TextUi = GetComponent<Text>();
        if (Lang == 1)
        {
            TextUi.font = Resources.Load("BEBAS") as Font;
            TextUi.fontSize = FontSizex;
            TextUi.text = EnText;
            if (LeftRight)
            {

                TextUi.alignment = TextAnchor.LowerLeft;

            }

        }
    }


}
