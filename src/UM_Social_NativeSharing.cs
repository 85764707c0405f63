/*
 * Button handlers for sharing and outbound links. ShareGame shares a text ending in the stored
 * best score. Several methods open store, web and social pages through Application.OpenURL.
 * ScreenShot runs the same capture-and-share steps as ScreenShootCamera but swaps GameUi for
 * HajwalaLogo, leaving the banner alone.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UM_Social_NativeSharing : MonoBehaviour {

    public GameObject GameUi;
    public GameObject HajwalaLogo;

    public void ShareGame()
    {
        // The score is appended straight after "Score" with no space; with no saved BestScore,
        // GetInt gives 0, so the text ends in "Score0".
        UM_ShareUtility.ShareMedia("QuavefenGames", "https://play.google.com/store/search?q=quavefen%20games     Score" + PlayerPrefs.GetInt("BestScore"));
        }
    public void InistaGram()
    {
        Application.OpenURL("https://www.instagram.com/rababagames/");
    }
    public void RateGame()
    {
        Application.OpenURL("market://details?id=com.QuavefenGames.SL");
    }

    public void QuavefenWib()
    {
        Application.OpenURL("http://www.rababagames.example/");
    }
    public void HajwalaFb()
    {
        Application.OpenURL("fb://page/100000000000000");

    }
    public void quavefenTwiiter()
    {
        Application.OpenURL("twitter:///user?screen_name=QUAVEFENGames");

    }

    public void NCS()
    {
        Application.OpenURL("https://www.youtube.com/user/NoCopyrightSounds");


    }
    public void ScreenShot()
    {
        StartCoroutine(PostScreenshot());
    }

    private IEnumerator PostScreenshot()
    {
        GameUi.SetActive(false);
        HajwalaLogo.SetActive(true);
        // Waits until the frame is rendered, so the capture shows the logo and not the game UI.
        yield return new WaitForEndOfFrame();
        int width = Screen.width;
        int height = Screen.height;
        Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
        tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        tex.Apply();

        UM_ShareUtility.ShareMedia("Hajwala", string.Empty, tex);

        Destroy(tex);
        // Undoes the swap from the start of the coroutine.
        GameUi.SetActive(true);
        HajwalaLogo.SetActive(false);
    }
}
