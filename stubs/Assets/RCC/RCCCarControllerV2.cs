// Stand-in for Realistic Car Controller v2's car controller with the game's additions: the fields and methods the
// scripts call, kept as set (it drives nothing). Its sharing members send this car's saved look and tuning to the
// other players' copies through the car's PhotonView, where they land in CarDeta, CarTextDeta, DecalsDeta,
// WheelsDeta and the controller's tuning; the owner's car sends its look once when it starts in a room.
using UnityEngine;

public class RCCCarControllerV2 : MonoBehaviour
{
    public WheelCollider FrontLeftWheelCollider, FrontRightWheelCollider, RearLeftWheelCollider, RearRightWheelCollider;
    public WheelCollider[] ExtraRearWheelsCollider;
    public Transform FrontLeftWheelTransform, FrontRightWheelTransform, RearLeftWheelTransform, RearRightWheelTransform;
    public Transform[] ExtraRearWheelsTransform;
    /// <summary>Every wheel collider of the car, gathered at Awake.</summary>
    public WheelCollider[] allWheelColliders;
    public GameObject chassis;
    public Transform SteeringWheel, SpeedNCar, RbmNCar;
    public Light[] headLights;
    public GameObject leftArrowUI, rightArrowUI;
    public float engineTorque, antiRoll, DriftPwoer, maxSkidSoundVolume;
    public bool canControl, automaticGear, dashBoard, mobileController, useAccelerometerForSteer, steeringWheelControl, joystickcontroller;
    public bool engineRunning = true;
    public float CamberValue;
    public int SmokeColorNumber;
    /// <summary>A remote copy's owner data: colour record, plate texts, decals, wheels (as the savers store them).</summary>
    public string CarDeta, CarTextDeta, DecalsDeta, WheelsDeta;
    public CarUIButtons UIButtons = new CarUIButtons();

    [System.Serializable]
    public class CarUIButtons
    {
        public GameObject[] InCarButtons = new GameObject[0];
        public GameObject[] OutCarButtons = new GameObject[0];
        public GameObject FaceCameraToutchBad;
    }

    /// <summary>The locally controlled car: online, the car whose PhotonView is ours; offline, every car.</summary>
    public bool IsMinex
    {
        get
        {
            var view = GetComponent<PhotonView>();
            return !PhotonNetwork.inRoom || view == null || view.isMine;
        }
    }

    void Awake()
    {
        allWheelColliders = GetComponentsInChildren<WheelCollider>(true);
    }

    /// <summary>The owner's car sends its saved look once when it starts in a room, to the players already there.</summary>
    void Start()
    {
        var view = GetComponent<PhotonView>();
        if (PhotonNetwork.inRoom && view != null && view.isMine)
        {
            ShareData();
            ShareDecals();
            SendWheelsDeta();
        }
    }

    public void KillOrStartEngine() { engineRunning = !engineRunning; }
    public void UpdateWheels() { }
    public void SetSmokeColor(int colorNumber) { SmokeColorNumber = colorNumber; }
    public void CamberWheelsValue(float value) { CamberValue = value; }

    string CarName => GetComponent<ColorPickerTester>().CarName;

    public void ShareData()
    {
        GetComponent<PhotonView>().RPC("ReceiveCarDeta", PhotonTargets.Others, PlayerPrefs.GetString(CarName), PlayerPrefs.GetString(CarName + "Text"));
    }
    public void ShareDecals()
    {
        GetComponent<PhotonView>().RPC("ReceiveDecalsDeta", PhotonTargets.Others, PlayerPrefs.GetString(CarName + "Decal"));
    }
    public void SendWheelsDeta()
    {
        GetComponent<PhotonView>().RPC("ReceiveWheelsDeta", PhotonTargets.Others, PlayerPrefs.GetString(CarName + "Wheels"));
    }
    /// <summary>Sends a saved tuning (a serialised DecalSaveLoad.CarTuning) to be applied on the other players' copies.</summary>
    public void SendCarTuningDeta(string data)
    {
        GetComponent<PhotonView>().RPC("ReceiveCarTuningDeta", PhotonTargets.OthersBuffered, data);
    }

    [PunRPC]
    void ReceiveCarDeta(string carDeta, string carTextDeta)
    {
        CarDeta = carDeta;
        CarTextDeta = carTextDeta;
    }
    [PunRPC]
    void ReceiveDecalsDeta(string data) { DecalsDeta = data; }
    [PunRPC]
    void ReceiveWheelsDeta(string data) { WheelsDeta = data; }

    /// <summary>Applies the tuning as CarHandling applies a loaded one: friction and spring seeded from the front-left wheel.</summary>
    [PunRPC]
    void ReceiveCarTuningDeta(string data)
    {
        DecalSaveLoad.CarTuning tuning = new DecalSaveLoad.DecalSaveData().LoadSpasificTune(data);
        WheelFrictionCurve forward = FrontLeftWheelCollider.forwardFriction, sideways = FrontLeftWheelCollider.sidewaysFriction;
        JointSpring spring = FrontLeftWheelCollider.suspensionSpring;
        forward.extremumSlip = tuning.FwExtremumSlip;
        forward.extremumValue = tuning.FwExtremumValue;
        forward.stiffness = tuning.FStiffness;
        sideways.extremumSlip = tuning.RwExtremumSlip;
        sideways.extremumValue = tuning.RwExtremumValue;
        sideways.stiffness = tuning.RStiffness;
        spring.spring = tuning.SuspensionSpring;
        spring.damper = tuning.SuspensionDamper;
        foreach (WheelCollider w in allWheelColliders)
        {
            w.forwardFriction = forward;
            w.sidewaysFriction = sideways;
            w.suspensionSpring = spring;
        }
        engineTorque = tuning.motorTorque;
        DriftPwoer = tuning.DriftPwoer;
        antiRoll = tuning.Antiroll;
    }
}
