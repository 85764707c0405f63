using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The garage camera's script in "1_gameUi": the car shown (newVehicle) and the garage's pickers,
/// sliders and wheel-type buttons, which the shown car's scripts read.
/// </summary>
public class MainMenuScript : MonoBehaviour
{
    public GameObject newVehicle;
    /// <summary>Objects carrying the HSVPicker for body, rims, plate text, lights and glass.</summary>
    public GameObject CarColorPaker, RimsPaker, TextWindowsPicker, LightColor, GlassColorP;
    public HSVPicker decalPicker;
    public Slider DriftSlider, FrontSus, RearSus;
    /// <summary>On = manual gears.</summary>
    public Toggle GearToggle;
    /// <summary>By wheel type (CarTexts.WheelsType).</summary>
    public Image[] WheelsTypeButtons;

    void Awake()
    {
        // ColorPickerTester.SaveCarColor saves the drift from here.
        DriftSlider.onValueChanged.AddListener(value => PlayerPrefs.SetFloat("DriftSlider", value));
        // ColorPickerTester.SaveCarColor saves the suspension from the shown car's wheel colliders.
        FrontSus.onValueChanged.AddListener(value =>
        {
            var car = newVehicle.GetComponent<RCCCarControllerV2>();
            car.FrontLeftWheelCollider.suspensionDistance = car.FrontRightWheelCollider.suspensionDistance = value;
        });
        RearSus.onValueChanged.AddListener(value =>
        {
            var car = newVehicle.GetComponent<RCCCarControllerV2>();
            car.RearLeftWheelCollider.suspensionDistance = car.RearRightWheelCollider.suspensionDistance = value;
        });
    }

    /// <summary>Marks the loaded wheel type's button green, the others white.</summary>
    public void SetDeffultWheelButton(int wheelsType)
    {
        for (int i = 0; i < WheelsTypeButtons.Length; i++)
        {
            WheelsTypeButtons[i].color = i == wheelsType ? Color.green : Color.white;
        }
    }
}
