/*
 * Holds three UI Text fields, with one handler per field that writes the given string through
 * ArabicFixer.Fix, both flags off, into that field.
 */
using UnityEngine;
using UnityEngine.UI;
using ArabicSupport;

public class InbutArabicFix : MonoBehaviour {
    public Text SearchText;
    public Text PrivateRoomText;
    public Text PlayerNameText;

    public void SearchFix(string Str)
    {
        SearchText.text = ArabicFixer.Fix(Str, false, false);
    }
    public void PrivateRoomFix(string Str)
    {
        PrivateRoomText.text = ArabicFixer.Fix(Str, false, false);
    }

    public void PlayerNameFix(string Str)
    {
        PlayerNameText.text = ArabicFixer.Fix(Str, false, false);
    }
}
