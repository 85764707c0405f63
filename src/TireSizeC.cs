using UnityEngine;

/// <summary>
/// One wheel built from its tyre size, as in 225/45 R17 (width in mm, profile in % of the width,
/// rim size in inches): the tyre model1 and a copy of rimModel as children, both scaled from
/// models of unit diameter and width. CarTexts adds one under each wheel transform.
/// </summary>
public class TireSizeC : MonoBehaviour
{
    public int width = 225;
    public int profile = 45;
    public int rimsize = 17;
    /// <summary>The rim's width as a share of the tyre's.</summary>
    public float tireOffset = 0.8f;
    /// <summary>Shift of the wheel along its axle, in cm.</summary>
    public float offsideSlider;
    public GameObject rimModel;
    [HideInInspector]
    public GameObject model1;
    [HideInInspector]
    public GameObject rim;
    /// <summary>In metres: half of the rim diameter plus both sidewalls. 225/45 R17 gives 0.317.</summary>
    [HideInInspector]
    public float radiusOfTire;

    /// <summary>
    /// Rebuilds the tyre and the rim. The old ones go at once, so renderers cached from them turn
    /// null right away (CarTexts then puts its materials on the new ones).
    /// </summary>
    public void CreateWheel()
    {
        if (model1 != null) DestroyImmediate(model1);
        if (rim != null) DestroyImmediate(rim);

        float rimDiameter = rimsize * 0.0254f;
        radiusOfTire = (rimDiameter + 2f * width * profile / 100000f) / 2f;
        Vector3 offset = new Vector3(offsideSlider / 100f, 0, 0);

        model1 = new GameObject("Tire");
        model1.AddComponent<MeshRenderer>();
        model1.transform.SetParent(transform, false);
        model1.transform.localPosition = offset;
        model1.transform.localScale = new Vector3(width / 1000f, radiusOfTire * 2f, radiusOfTire * 2f);

        rim = Instantiate(rimModel, transform);
        rim.transform.localPosition = offset;
        rim.transform.localScale = new Vector3(width / 1000f * tireOffset, rimDiameter, rimDiameter);
    }
}
