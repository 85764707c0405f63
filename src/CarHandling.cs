/*
 * Links tuning sliders to the physics of the car that RCCCarChang.instance points to. Start waits,
 * finds the car's RCCCarControllerV2 and copies the front-left wheel's friction and suspension,
 * plus the controller's torque, drift and anti-roll values, into the sliders. If PlayerPrefs holds
 * a TuningKey other than "0", it loads that saved tuning and, in tuning mode, refreshes the
 * sliders from it. The slider callbacks edit three cached structs (forwardFriction,
 * sidewaysFriction, springJoint) and assign them to every wheel collider. SaveCarHandling
 * serializes those cached values under the typed name, and outside tuning mode the object destroys
 * itself once loading is done.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DecalSaveLoad;

public class CarHandling : MonoBehaviour
{
    [Header("Front Wheel Sliders")]
    public Slider FwExtremumSlip;
        public Slider FwExtremumValue;
        public Slider FStiffness;

    [Header("Front Wheel Text")]
    public Text FwExtremumSlipText;
    public Text FwExtremumValueText;
    public Text FStiffnessText;
    [Header("Rear Wheel Sliders")]
    public Slider RwExtremumSlip;
    public Slider RwExtremumValue;
    public Slider RStiffness;

    [Header("Rear Wheel Text")]
    public Text RwExtremumSlipText;
    public Text RwExtremumValueText;
    public Text RStiffnessText;


    [Header("DriftPwoer")]
    public Slider DriftPwoer;
    public Text DriftPwoerText;


    [Header("motor Torque")]
    public Slider motorTorque;
    public Text motorTorqueText;


    [Header("Suspintions Damper")]
    public Slider SuspensionDamper;
    public Text SuspensionDamperText;

    [Header("Suspintions Spring")]
    public Slider SuspensionSpring;
    public Text SuspensionSpringText;

    [Header("Suspintions Antiroll")]
    public Slider Antiroll;
    public Text AntirollText;




    /// <summary>
    /// WheelFrictionCurve and JointSpring are structs, so these fields are copies: a change only
    /// reaches the wheels when the whole struct is assigned back to each WheelCollider.
    /// </summary>
    JointSpring springJoint;
    WheelFrictionCurve sidewaysFriction;
    WheelFrictionCurve forwardFriction;
    [Header("Car Tuning Name")]
    public InputField CarTuningName;

    [Header("Car Tuning Name")]
    public GameObject TuningButtons;
    [HideInInspector]
    public RCCCarControllerV2 RCCCarController;
    /// <summary>
    /// Replaced with a new instance at the start of Start; it serializes and loads the saved
    /// tunings.
    /// </summary>
    DecalSaveLoad.DecalSaveData CarHandlingSave = new DecalSaveLoad.DecalSaveData();
    public RCCCarChange RCCCarChang;

    /// <summary>
    /// Runs as a coroutine. RCCCarChang.instance is read only after one second, and the wheel
    /// values only after two more seconds.
    /// </summary>
    IEnumerator Start()
    {
        if (PlayerPrefs.GetInt("IsTuningMood") == 1)
        {
            TuningButtons.SetActive(true);
        }
        CarHandlingSave = new DecalSaveLoad.DecalSaveData();
        yield return new WaitForSeconds(1);
        // Every callback below uses RCCCarController, so they depend on this lookup having run.
        RCCCarController = RCCCarChang.instance.GetComponent<RCCCarControllerV2>();

        yield return new WaitForSeconds(2);


        if (RCCCarController != null)
        {
            // Only the front-left wheel is read. Its values become the shared copy that any later
            // slider change writes to all wheels.
            forwardFriction = RCCCarController.FrontLeftWheelCollider.forwardFriction;
            sidewaysFriction = RCCCarController.FrontLeftWheelCollider.sidewaysFriction;
            springJoint = RCCCarController.FrontLeftWheelCollider.suspensionSpring;

            FwExtremumSlip.value = forwardFriction.extremumSlip;
            FwExtremumValue.value = forwardFriction.extremumValue;
            FStiffness.value = forwardFriction.stiffness;

            RwExtremumSlip.value = sidewaysFriction.extremumSlip;
            RwExtremumValue.value = sidewaysFriction.extremumValue;
            RStiffness.value = sidewaysFriction.stiffness;

            motorTorque.value = RCCCarController.engineTorque;
            DriftPwoer.value = RCCCarController.DriftPwoer;

            SuspensionSpring.value = springJoint.spring;
            SuspensionDamper.value = springJoint.damper;

            Antiroll.value = RCCCarController.antiRoll;

            Debug.Log(PlayerPrefs.GetString("TuningKey"));

            // Any key other than "0" triggers a load. LoadCarTuningx then looks for a saved entry
            // with exactly that name.
            if (PlayerPrefs.GetString("TuningKey") != "0")
            {
                LoadCarTuningx();
                if (PlayerPrefs.GetInt("IsTuningMood") == 1)
                {
                    // LoadCarTuningx has just written the loaded curves and spring to every
                    // collider, so reading them back here makes the sliders show the loaded
                    // tuning.
                    forwardFriction = RCCCarController.FrontLeftWheelCollider.forwardFriction;
                    sidewaysFriction = RCCCarController.FrontLeftWheelCollider.sidewaysFriction;
                    springJoint = RCCCarController.FrontLeftWheelCollider.suspensionSpring;


                    FwExtremumSlip.value = forwardFriction.extremumSlip;
                    FwExtremumValue.value = forwardFriction.extremumValue;
                    FStiffness.value = forwardFriction.stiffness;

                    RwExtremumSlip.value = sidewaysFriction.extremumSlip;
                    RwExtremumValue.value = sidewaysFriction.extremumValue;
                    RStiffness.value = sidewaysFriction.stiffness;

                    motorTorque.value = RCCCarController.engineTorque;
                    DriftPwoer.value = RCCCarController.DriftPwoer;

                    SuspensionSpring.value = springJoint.spring;
                    SuspensionDamper.value = springJoint.damper;

                    Antiroll.value = RCCCarController.antiRoll;
                }
            }
        }
        // Outside tuning mode the object is removed 2 seconds after loading ends. Values already
        // written to the car's colliders and controller stay in place.
        if (PlayerPrefs.GetInt("IsTuningMood") != 1)
        {
            Destroy(this.gameObject, 2f);
        }
    }
    /// <summary>
    /// The text shows one decimal, so 0.84 appears as "0.8". Only extremumSlip changes; the other
    /// fields of the cached curve are written to all wheels along with it.
    /// </summary>
    public void FwExtremumSlipFun(float value)
    {
        FwExtremumSlipText.text = value.ToString("F1");
        // The "Fw" sliders edit the forward friction of all wheels, front and rear alike.
        forwardFriction.extremumSlip = value;

        foreach (WheelCollider w in RCCCarController.allWheelColliders)
        {
            w.forwardFriction = forwardFriction;
        }
    }
    public void FwExtremumValueFun(float value)
    {
        FwExtremumValueText.text = value.ToString("F1");
        forwardFriction.extremumValue = value;

        foreach (WheelCollider w in RCCCarController.allWheelColliders)
        {
            w.forwardFriction = forwardFriction;
        }
    }
    public void FStiffnessFun(float value)
    {
        FStiffnessText.text = value.ToString("F1");
        forwardFriction.stiffness = value;

        foreach (WheelCollider w in RCCCarController.allWheelColliders)
        {
            w.forwardFriction = forwardFriction;

        }
    }




    /// <summary>
    /// The "Rw" sliders edit the sideways friction curve, and apply it to every wheel in
    /// allWheelColliders, not just the rear ones.
    /// </summary>
    public void RwExtremumSlipFun(float value)
    {
        RwExtremumSlipText.text = value.ToString("F1");
        sidewaysFriction.extremumSlip = value;

        foreach (WheelCollider w in RCCCarController.allWheelColliders)
        {
            w.sidewaysFriction = sidewaysFriction;
        }
    }
    public void RwExtremumValueFun(float value)
    {
        RwExtremumValueText.text = value.ToString("F1");
        sidewaysFriction.extremumValue = value;

        foreach (WheelCollider w in RCCCarController.allWheelColliders)
        {
            w.sidewaysFriction = sidewaysFriction;
        }
    }
    public void RStiffnessFun(float value)
    {
        RStiffnessText.text = value.ToString("F1");
        sidewaysFriction.stiffness = value;

        foreach (WheelCollider w in RCCCarController.allWheelColliders)
        {
            w.sidewaysFriction = sidewaysFriction;
        }
    }



    /// <summary>
    /// Drift power and engine torque live on the controller itself, so a plain field assignment is
    /// enough and no wheel loop is needed.
    /// </summary>
    public void DriftPwoerFun(float value)
    {
        DriftPwoerText.text = value.ToString("F1");
        RCCCarController.DriftPwoer = value;
    }


    public void motorTorqueFun(float value)
    {
        motorTorqueText.text = value.ToString("F1");
        RCCCarController.engineTorque = value;
    }
    /// <summary>
    /// Damper and spring share the single springJoint copy, so changing one re-applies the other
    /// field's cached value to every wheel.
    /// </summary>
    public void SuspensionDamperFun(float value)
    {
        SuspensionDamperText.text = value.ToString("F1");
        springJoint.damper = value;

        foreach (WheelCollider w in RCCCarController.allWheelColliders)
        {
            w.suspensionSpring = springJoint;
        }

    }
    public void SuspensionSpringFun(float value)
    {
        SuspensionSpringText.text = value.ToString("F1");
        springJoint.spring = value;

        foreach (WheelCollider w in RCCCarController.allWheelColliders)
        {
            w.suspensionSpring = springJoint;
        }
    }
    /// <summary>
    /// Anti-roll is also a controller field and is set directly.
    /// </summary>
    public void AntirollFun(float value)
    {
        AntirollText.text = value.ToString("F1");
        RCCCarController.antiRoll = value;
    }
    /// <summary>
    /// Builds the snapshot from the cached structs, not from the colliders. It matches the car only
    /// while every change has gone through these callbacks or LoadCarTuningx.
    /// </summary>
    public void SaveCarHandling()
    {
        DecalSaveLoad.CarTuning carTuning = new DecalSaveLoad.CarTuning();

        carTuning.FwExtremumSlip = forwardFriction.extremumSlip;
        carTuning.FwExtremumValue = forwardFriction.extremumValue;
        carTuning.FStiffness = forwardFriction.stiffness;

        carTuning.RwExtremumSlip = sidewaysFriction.extremumSlip;
        carTuning.RwExtremumValue = sidewaysFriction.extremumValue;
        carTuning.RStiffness = sidewaysFriction.stiffness;

        carTuning.motorTorque = RCCCarController.engineTorque;
        carTuning.DriftPwoer = RCCCarController.DriftPwoer;

        carTuning.SuspensionSpring = springJoint.spring;
        carTuning.SuspensionDamper = springJoint.damper;

        carTuning.Antiroll = RCCCarController.antiRoll;




        CarHandlingSave.CarTuningsSerialization(CarTuningName.text, carTuning);
        // Storing the name as TuningKey makes the next Start load this tuning automatically.
        UnityEngine.PlayerPrefs.SetString("TuningKey", CarTuningName.text);
    }

    /// <summary>
    /// Gets every saved tuning as a map from name to serialized text and applies the entry whose
    /// name equals TuningKey. If the map is null, or no name matches, nothing changes.
    /// </summary>
    public void LoadCarTuningx()
    {
        Dictionary<string, string> savedTunings = CarHandlingSave.LoadCarHandling();
        if (savedTunings != null)
        {
            foreach (KeyValuePair<string, string> entry in savedTunings)
            {
                Debug.Log(entry.Key + "  ==  " + PlayerPrefs.GetString("TuningKey"));
                if(entry.Key== PlayerPrefs.GetString("TuningKey"))
                {
                    // Only the matching entry is deserialized; the other entries stay as text.
                    DecalSaveLoad.CarTuning carTuning = CarHandlingSave.LoadSpasificTune(entry.Value);
                    // forwardFriction and sidewaysFriction are not re-read first. Fields the
                    // tuning does not store keep whatever the cached copies held from Start.
                    forwardFriction.extremumSlip = carTuning.FwExtremumSlip;
                    forwardFriction.extremumValue = carTuning.FwExtremumValue;
                    forwardFriction.stiffness = carTuning.FStiffness;


                    sidewaysFriction.extremumSlip = carTuning.RwExtremumSlip;
                    sidewaysFriction.extremumValue = carTuning.RwExtremumValue;
                    sidewaysFriction.stiffness = carTuning.RStiffness;

                   

                    RCCCarController.engineTorque = carTuning.motorTorque;
                    RCCCarController.DriftPwoer = carTuning.DriftPwoer;

                    
                    // springJoint, by contrast, is refreshed from the front-left collider before
                    // spring and damper are overwritten. Its other JointSpring fields therefore
                    // follow that wheel's current state.
                    springJoint = RCCCarController.FrontLeftWheelCollider.suspensionSpring;

                    springJoint.spring = carTuning.SuspensionSpring;
                    springJoint.damper = carTuning.SuspensionDamper;


                    foreach (WheelCollider w in RCCCarController.allWheelColliders)
                    {
                        w.suspensionSpring = springJoint;
                    }
                    foreach (WheelCollider w in RCCCarController.allWheelColliders)
                    {
                        w.forwardFriction = forwardFriction;
                        w.sidewaysFriction = sidewaysFriction;
                    }

                    RCCCarController.antiRoll = carTuning.Antiroll;

                    // Only in the scene named "Online" is the raw serialized entry passed to the
                    // controller.
                    if (SceneManager.GetActiveScene().name == "Online")
                    {
                        RCCCarController.SendCarTuningDeta(entry.Value);
                    }
                    // Stops at the first matching name, so each load applies at most one tuning.
                    break;
					
                }
            }
        }

    }

    

    

}
