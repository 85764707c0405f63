/*
 * Lets menu buttons and sliders customise the wheels of the vehicle held in
 * MainMenuScript.newVehicle on the same object. Each public method first refreshes the cached
 * CarTexts whenever the shown car has changed, and some also refresh the RimsManagers found on the
 * parent of its first wheel, then forward the request to them. SwapWheels rebinds the five sliders
 * to the current car, and SetWheelsChange calls it before setting the change type on both
 * components.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuRimManager : MonoBehaviour
{

    public RimsManagers rimsManagers;
    public Slider FrontWheelsSwap;
    public Slider WheelsWidth;
    public Slider RimsSize;
    public Slider TireSize;
    public Slider wheelsCamper;
    /// <summary>
    /// Cached per car and reused until WheelsManagersStale reports another vehicle.
    /// </summary>
    private CarTexts WheelsManagers;
    /// <summary>
    /// Set on each SwapWheels call; the camber slider handler reads it.
    /// </summary>
    private RCCCarControllerV2 RCCCarController;

    // True when WheelsManagers is unset or belongs to a car other than the one shown.
    private bool WheelsManagersStale()
    {
        return WheelsManagers == null || WheelsManagers.gameObject != GetComponent<MainMenuScript>().newVehicle;
    }

    public void ChangeRim(bool next)
    {
        if (WheelsManagersStale())
        {
            WheelsManagers = GetComponent<MainMenuScript>().newVehicle.GetComponent<CarTexts>();
            rimsManagers = WheelsManagers.Wheels[0].transform.parent.GetComponent<RimsManagers>();
        }

        // rimsManagers is looked up again on every call, so the rim change goes to the shown car
        // even when the cached value was still current.
        rimsManagers = GetComponent<MainMenuScript>().newVehicle.GetComponent<CarTexts>().Wheels[0].transform.parent.GetComponent<RimsManagers>();
        rimsManagers.ChangeRim(next);
        // WheelsManagers was looked up above when it was unset or belongs to another car.
        WheelsManagers.GetDiskUpdateForMat(false);
        // Here both material updates pass false, while ChangeDiskTexture and ChangeTireTexture
        // pass true.
        WheelsManagers.GetSlidUpdateForMat(false);
        WheelsManagers.RimMaterials();
    }
    public void SwapWheels()
    {
        if (WheelsManagersStale())
        {
            WheelsManagers = GetComponent<MainMenuScript>().newVehicle.GetComponent<CarTexts>();

        }
        RCCCarController = GetComponent<MainMenuScript>().newVehicle.GetComponent<RCCCarControllerV2>();


        // The listeners added by an earlier call are removed first, so one slider change runs its
        // handler once.
        FrontWheelsSwap.onValueChanged.RemoveAllListeners();
        WheelsWidth.onValueChanged.RemoveAllListeners();
        RimsSize.onValueChanged.RemoveAllListeners();
        TireSize.onValueChanged.RemoveAllListeners();
        wheelsCamper.onValueChanged.RemoveAllListeners();
        // Each handler reads the slider's value rather than its argument a; for a value change
        // event the two are the same.
        FrontWheelsSwap.onValueChanged.AddListener(delegate (float a) { WheelsManagers.SwapWheelsFront(FrontWheelsSwap.value); });
        WheelsWidth.onValueChanged.AddListener(delegate (float a) { WheelsManagers.WheelsWidth(WheelsWidth.value); });
        RimsSize.onValueChanged.AddListener(delegate (float a) { WheelsManagers.RimsSize(RimsSize.value); });
        TireSize.onValueChanged.AddListener(delegate (float a) { WheelsManagers.TireSize(TireSize.value); });
        // Camber goes to the car controller rather than CarTexts, which is why RCCCarController is
        // looked up above.
        wheelsCamper.onValueChanged.AddListener(delegate (float a) { RCCCarController.CamberWheelsValue(wheelsCamper.value); });
    }
    public void SetWheelsChange(int value)
    {



        // Staleness here is judged by the root of the rimsManagers hierarchy rather than by
        // WheelsManagers, and both caches are refreshed together when the car changes.
        if (rimsManagers == null || rimsManagers.transform.root.gameObject != GetComponent<MainMenuScript>().newVehicle)
        {
            WheelsManagers = GetComponent<MainMenuScript>().newVehicle.GetComponent<CarTexts>();
            rimsManagers = WheelsManagers.Wheels[0].transform.parent.GetComponent<RimsManagers>();

        }

        // SwapWheels runs before the change type is set, so the sliders are bound to this car's
        // components.
        SwapWheels();
        WheelsManagers.ChangeType = value;
        rimsManagers.ChangeType = value;

    }
    public void ChangeDiskTexture()
    {
        if (WheelsManagersStale())
        {
            WheelsManagers = GetComponent<MainMenuScript>().newVehicle.GetComponent<CarTexts>();
        }

        WheelsManagers.GetDiskUpdateForMat(true);
    }
    public void ChangeTireTexture()
    {
        if (WheelsManagersStale())
        {
            WheelsManagers = GetComponent<MainMenuScript>().newVehicle.GetComponent<CarTexts>();
        }
        WheelsManagers.GetSlidUpdateForMat(true);
    }
    public void saveWeels()
    {
        if (WheelsManagersStale())
        {
            WheelsManagers = GetComponent<MainMenuScript>().newVehicle.GetComponent<CarTexts>();
        }

        WheelsManagers.serializWheelsDeta();
    }



}
