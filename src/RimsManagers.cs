using UnityEngine;

/// <summary>
/// Rim choice for the wheels under this object (their TireSizeC, front pair first): ChangeType 0
/// all wheels, 1 the front pair, 2 the rear ones. Rim n is "RedyRim/Rim_" + (n + 1).
/// CarTexts adds it at runtime to the parent of the wheel transforms.
/// </summary>
public class RimsManagers : MonoBehaviour
{
    public int ChangeType;
    public int rimNum;
    public int RearrimNum;
    const int RimsCount = 30;

    /// <summary>Next or previous rim, wrapping from the last to the first, rebuilt on the chosen wheels.</summary>
    public void ChangeRim(bool next)
    {
        int step = next ? 1 : RimsCount - 1;
        if (ChangeType == 2)
        {
            RearrimNum = (RearrimNum + step) % RimsCount;
        }
        else
        {
            rimNum = (rimNum + step) % RimsCount;
        }
        if (ChangeType == 0)
        {
            RearrimNum = rimNum;
        }
        // ColorPickerTester.SaveCarColor saves the rim from here.
        PlayerPrefs.SetFloat("CarRim", rimNum);
        UpdateLoadedRims();
        TireSizeC[] wheels = GetComponentsInChildren<TireSizeC>(true);
        for (int i = 0; i < wheels.Length; i++)
        {
            if (Chosen(i)) wheels[i].CreateWheel();
        }
    }

    /// <summary>Sets the rim model of the chosen wheels; the caller rebuilds them.</summary>
    public void UpdateLoadedRims()
    {
        TireSizeC[] wheels = GetComponentsInChildren<TireSizeC>(true);
        for (int i = 0; i < wheels.Length; i++)
        {
            if (Chosen(i)) wheels[i].rimModel = Resources.Load("RedyRim/Rim_" + ((i < 2 ? rimNum : RearrimNum) + 1)) as GameObject;
        }
    }

    bool Chosen(int wheel)
    {
        return ChangeType == 0 || (ChangeType == 1) == (wheel < 2);
    }
}
