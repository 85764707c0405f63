/*
 * Lists saved car tunings as buttons under ParingObject and highlights the selected one. Start
 * loads the tuning dictionary and builds one button per key. Two seconds later it colours the
 * button whose key matches the "TuningKey" preference green, or resets that preference to "0" when
 * none matches. Clicking a button colours it green and all others white by list position. Deleting
 * a key rebuilds the list the same way.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ArabicSupport;
using DecalSaveLoad;
public class CarTuningMenu : MonoBehaviour
{
    #region Public Variables

    public GameObject ParingObject;
    public GameObject buton;

    #endregion
    #region Private Variables

    /// <summary>
    /// Source of the tuning dictionary and of key deletion.
    /// </summary>
    DecalSaveData CarHandlingSave = new DecalSaveData();
    /// <summary>
    /// Button whose key equals the stored "TuningKey"; stays null when no key matches.
    /// </summary>
    GameObject CurrentTune;
    List<Button> TuneButtons = new List<Button>();
    #endregion

    void Start()
    {
        CarHandlingSave = new DecalSaveData();
        LoadHandling();
        StartCoroutine(waitTuning());
    }

    public void LoadHandling()
    {
        Dictionary<string, string> savedTunings = CarHandlingSave.LoadCarHandling();
        foreach (RectTransform child in ParingObject.transform) {
            GameObject.Destroy(child.gameObject);
        }
        // Starts at -1 so the first button gets index 0. Each index then equals that button's
        // position in TuneButtons, provided the list was empty before the call.
        int buttonIndex = -1;
           
        if (savedTunings != null)
        {
            
            foreach (KeyValuePair<string, string> handlingKey in savedTunings)
            {
                GameObject button = Instantiate(buton, Vector3.zero, Quaternion.identity);
                button.GetComponent<HandlingButton>().TuningRealName = handlingKey.Key;
                button.transform.Find("Text").GetComponent<Text>().text = ArabicFixer.Fix(handlingKey.Key,false,false);
                if (PlayerPrefs.GetString("TuningKey") == handlingKey.Key)
                {
                    CurrentTune = button;
                }
                button.transform.SetParent(ParingObject.transform, false);
                buttonIndex++;
                button.GetComponent<HandlingButton>().carTuningMenu = this;
                SetActionButton(button.GetComponent<Button>(), buttonIndex);
                TuneButtons.Add(button.GetComponent<Button>());
            }
        }
    }


    public void DeleteCarTuneKey(string key)
    {
        CarHandlingSave.CarTuningDeleteKey(key);
        // Cleared before the rebuild so the new indices line up with list positions again.
        TuneButtons.Clear();
        CurrentTune = null;
        LoadHandling();
        if ( CurrentTune !=null)
        {
            CurrentTune.GetComponent<Image>().color = Color.green;
        }
        else
        {
            PlayerPrefs.SetString("TuningKey", "0");
        }
        
    }

public void SetActionButton(Button button, int value)
{
    // The index comes in as a method parameter, so each listener keeps its own value. For example,
    // with three keys, clicking the second calls SelectTuning(1).
    button.onClick.AddListener(() =>
    {
        SelectTuning(value);
    });
}

    void SelectTuning(int bn)
    {
        // Only position bn turns green; every other button turns white.
        for (int i = 0; i <= TuneButtons.Count - 1; i++)
        {
            if (i == bn)
            {
                TuneButtons[i].GetComponent<Image>().color = Color.green;
            }
            else
            {
                
                    TuneButtons[i].GetComponent<Image>().color = Color.white;
             
            }
            Debug.Log(TuneButtons[i].gameObject.name);

        }
    }
    IEnumerator waitTuning()
    {
        yield return new WaitForSeconds(2f);
            Debug.Log(PlayerPrefs.GetString("TuningKey"));
        if (CurrentTune != null)
        {
            CurrentTune.GetComponent<Image>().color = Color.green;
        }
        else
        {
            PlayerPrefs.SetString("TuningKey", "0");
        }
    }

    public void GoToTuningScene(int tune)
    {
        // Stores the tune value under the "IsTuningMood" preference.
        PlayerPrefs.SetInt("IsTuningMood", tune);
    }
}
