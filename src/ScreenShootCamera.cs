/*
 * Captures the screen and passes it to the native share sheet. It hides a list of objects and the
 * banner and shows one overlay. It then waits for rendering to finish and reads the pixels into a
 * texture. After sharing, it destroys the texture and restores the objects and the banner.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ScreenShootCamera : MonoBehaviour
{
    public GameObject[] SetThemActiveFalse;
    public GameObject SetThemActiveTrue;
    public GameAds Gadds;

    public void ScreenShot()
    {
        StartCoroutine(PostScreenshot());
    }

    private IEnumerator PostScreenshot()
    {
        foreach(GameObject g in SetThemActiveFalse)
        {
            g.SetActive(false);
        }
        Gadds.HideBanner();
        SetThemActiveTrue.SetActive(true);
        // ReadPixels must run after the frame is rendered, so without this wait the capture would
        // not reflect the hidden UI.
        yield return new WaitForEndOfFrame();
        int width = Screen.width;
        int height = Screen.height;
        Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
        tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        tex.Apply();

        UM_ShareUtility.ShareMedia("Hajwala", string.Empty, tex);

        Destroy(tex);
        SetThemActiveTrue.SetActive(false);
        foreach (GameObject g in SetThemActiveFalse)
        {
            g.SetActive(true);
        }
        // Restores the banner hidden before the capture.
        Gadds.ShowBanner();
    }
}
