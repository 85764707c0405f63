using UnityEngine;

/// <summary>On a bumper mesh ("FT", "RT"): the index of its body-paint slot in the renderer's materials.</summary>
public class MaterialNumberHelper : MonoBehaviour
{
    public int MaterialNumber;
}
