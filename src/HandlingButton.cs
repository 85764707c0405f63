using UnityEngine;

/// <summary>
/// A saved tuning's button in CarTuningMenu's list, which gives it the tuning's name and the menu.
/// Its UI buttons call ChooseTuning and DeleteTuning.
/// </summary>
public class HandlingButton : MonoBehaviour
{
    public string TuningRealName;
    public CarTuningMenu carTuningMenu;

    /// <summary>CarHandling loads the tuning named by "TuningKey".</summary>
    public void ChooseTuning()
    {
        PlayerPrefs.SetString("TuningKey", TuningRealName);
    }

    public void DeleteTuning()
    {
        carTuningMenu.DeleteCarTuneKey(TuningRealName);
    }
}
