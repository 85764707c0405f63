/*
 * Moves a player character between walking on foot and sitting in a car, for both offline play and
 * Photon multiplayer. Awake finds or borrows the character, ties its IK to the car interior and
 * binds the MoreButtons animation buttons. Update turns the xmx button into downCarJoy, which
 * enters or leaves offline directly and online through EnterExitRPC. EnterExitRPC changes local
 * state and returns a view ID that callers broadcast as EnterExitRPCother, which replays the
 * change on other clients' copies of this car. EnableForInterior and DesableForInterior switch the
 * character's physics, locomotion scripts and animator between seated and walking, while InCar,
 * IsMyCar and CameraTemp carry state between those calls.
 */
using System.Collections;
using System.Collections.Generic;
using RootMotion.Demos;
using RootMotion.FinalIK;
using Rewired;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class CharacterManager : MonoBehaviour
{
    RCCCarControllerV2 RCCCarController;
    /// <summary>
    /// Distance from the character model to this car's pivot, refreshed before each offline or
    /// networked enter/exit; offline entry needs it at 3 or less.
    /// </summary>
    float Dest;
    GameObject CharacterObj;
    GameObject CameraMain;
    [HideInInspector] public GameObject CharacterController;
    public FullBodyBipedIK CharIk;
    /// <summary>
    /// True while the character is seated; every enter/exit path branches on it and sets it last.
    /// With its default of true, the first toggle is an exit.
    /// </summary>
    public bool InCar = true;
    /// <summary>
    /// Whether the car entered is this car (driver) or another player's car (passenger); set on
    /// entry and read by EnableForInterior, DesableForInterior and the disconnect handler.
    /// </summary>
    public bool IsMyCar = true;
    /// <summary>
    /// Passenger-seat controller, used when the entered car belongs to another player;
    /// TempAnimationController is the walking one DesableForInterior restores.
    /// </summary>
    public RuntimeAnimatorController InCarAnimations;
    public RuntimeAnimatorController TempAnimationController;
    public RuntimeAnimatorController DriverAnimations;
    /// <summary>
    /// RCCCamManager camera index saved on exit and given back, minus one, on entry.
    /// </summary>
    int CameraTemp;
    InteriorScript interiorScript;

    ThirdPersonCamera.CameraController CharackterCamera;
    public RCCCarChange rCCCarChange;
    public Button[] MoreButtons;
    /// <summary>
    /// Root of the car last hit by the entry ray in EnterExitRPC, own car included; the exit path
    /// uses it to close that car's interior view.
    /// </summary>
    GameObject RemoteCar;
    /// <summary>
    /// Car found by view ID in the RPC handlers; not assigned when the ID names this car.
    /// </summary>
    GameObject CarR;

    void Awake()
    {
        // In the scene named 1_gameUi nothing is wired, so the fields set below stay unset there.
        if (SceneManager.GetActiveScene().name == "1_gameUi")
        {
            return;
        }
        // A shared car borrows the character of the car held by RCCCarChange on the main camera
        // and re-parents it here, so one character moves between cars.
        if (!SharedCar)
        {
            CharacterController = transform.Find("PlayerMe").gameObject;
            CharacterController.transform.parent = transform;
            CharacterObj = CharacterController.transform.Find("test").gameObject;
        }
        else
        {
            CharacterController = Camera.main.GetComponent<RCCCarChange>().instance.GetComponent<CharacterManager>().CharacterController;
            CharacterController.transform.parent = transform;
            CharacterObj = CharacterController.transform.Find("test").gameObject;
        }
        // The character starts at the car's origin with world and local rotation both zeroed.
        CharacterController.transform.localPosition = new Vector3(0, 0, 0);
        CharacterController.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
        CharacterController.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
        CharIk = CharacterObj.GetComponent<FullBodyBipedIK>();
        RCCCarController = GetComponent<RCCCarControllerV2>();
        // interiorScript and the interior's IK field both point at this car's interior, which
        // later seats and unseats CharIk.
        interiorScript = GetComponent<CarTexts>().inter.GetComponent<InteriorScript>();
        GetComponent<CarTexts>().inter.GetComponent<InteriorScript>().IK = CharIk;
        // Camera wiring and button binding run only when the car controller has IsMinex set;
        // otherwise CameraMain, CharackterCamera and MoreButtons stay unset, and EnterExitRPC
        // checks the same flag before touching them.
        if (GetComponent<RCCCarControllerV2>().IsMinex)
        {
            CameraMain = Camera.main.gameObject;
            CharackterCamera = Camera.main.GetComponent<RCCCamManager>().characterCamera;
            CharackterCamera.target = CharacterController.transform;
            CharacterController.GetComponent<UserControlThirdPerson>().cam = CharackterCamera.transform;
        }

        if (RCCCarController.IsMinex)
        {
            rCCCarChange = Camera.main.GetComponent<RCCCarChange>();
            MoreButtons = rCCCarChange.CharButtonEvnet.gameObject.transform.parent.GetComponent<PingMenuDemo>().MoreButtons;
            // Buttons 0, 1, 2 and 5 fire animator triggers by name, while 3 and 4 set and clear
            // setDown through AnimatoinMovesx; the array needs at least six entries.
            MoreButtons[0].onClick.AddListener(() => AnimatoinMoves("Armi"));
            MoreButtons[1].onClick.AddListener(() => AnimatoinMoves("Dow"));
            MoreButtons[2].onClick.AddListener(() => AnimatoinMoves("HandsUp"));
            MoreButtons[3].onClick.AddListener(() => AnimatoinMovesx(true));
            MoreButtons[4].onClick.AddListener(() => AnimatoinMovesx(false));
            MoreButtons[5].onClick.AddListener(() => AnimatoinMoves("Tablow"));
            InetFaceCamera();
        }
        // pcar gives the character's input script a reference back to this car.
        CharacterController.GetComponent<CharacterInput>().pcar = RCCCarController.gameObject;
    }

    /// <summary>
    /// Set in the Inspector; Unity applies serialized values before Awake, so Awake can read it
    /// although it is declared below.
    /// </summary>
    public bool SharedCar;

    // Start is called before the first frame update
    IEnumerator Start()
    {
        // In 3_T_mapCity the character goes through a walk-then-seat cycle; with IsMyCar at its
        // default true it ends seated as driver with control on.
        if (SceneManager.GetActiveScene().name == "3_T_mapCity")
        {
            DesableForInterior();
            EnableForInterior();
        }
        // The online enter/exit waits three seconds after Start begins.
        yield return new WaitForSeconds(3);
        if (SceneManager.GetActiveScene().name == "Online" && GetComponent<RCCCarControllerV2>().IsMinex)
        {
            // While InCar still holds its default true, EnterExitRPC takes the exit branch and
            // returns 0, so the character steps out and 0 is broadcast.
            int viewId = EnterExitRPC(PhotonNetwork.player.ID);
            if (viewId != -1)
            {
                // OthersBuffered sends to every other client and keeps the call on the server for
                // players who join later, so late joiners replay each enter and exit in order.
                GetComponent<PhotonView>().RPC("EnterExitRPCother", PhotonTargets.OthersBuffered, viewId);
            }
            print(viewId);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (ETCInput.GetButtonDown("xmx"))
        {
            // wasInCar catches the out-to-in change, so the cameras are retargeted only on entry
            // and only offline.
            bool wasInCar = InCar;
            downCarJoy();
            if (!wasInCar && InCar && SceneManager.GetActiveScene().name != "Online")
            {
                // All three camera scripts on the main camera are pointed back at this car.
                CameraMain.GetComponent<RCCCamManager>().target = this.transform;
                CameraMain.GetComponent<RCCCarCamera>().playerCar = this.transform;
                CameraMain.GetComponent<RCC_CameraNew>().playerCar = this.transform;
            }
        }
    }

    /// <summary>
    /// Toggles in or out of a car for the xmx button. Online, only the IsMinex car acts: exits are
    /// immediate, entry needs a PlayerCar ahead, and another player's car also needs a seat in its
    /// interior's DetaCh.raw marked IsEmpty. Offline the switch is done here directly, with entry
    /// needing the character model within 3 units of this car.
    /// </summary>
    public void downCarJoy()
    {
        Debug.Log("work fine");
        if (SceneManager.GetActiveScene().name == "Online")
        {
            RaycastHit hit;
            // The probe ray starts one unit above the character's feet and runs along its forward
            // axis for 3 units, the reach offline entry allows. The first collider hit decides
            // which car is entered.
            Vector3 fwd = CharacterController.transform.TransformDirection(Vector3.forward * 1f);
            Debug.DrawRay(CharacterController.transform.position + Vector3.up, fwd, Color.red);
            if (GetComponent<RCCCarControllerV2>().IsMinex)
            {
                if (!InCar)
                {
                    if (Physics.Raycast(CharacterController.transform.position + Vector3.up, fwd, out hit, 3))
                    {
                        if (hit.collider.transform.root.gameObject.tag == "PlayerCar")
                        {
                            // isMine on the hit car's view means this client controls that car, so
                            // it is entered with no seat check.
                            if (hit.collider.transform.root.gameObject.GetComponent<PhotonView>().isMine)
                            {
                                int viewId = EnterExitRPC(PhotonNetwork.player.ID);
                                if (viewId != -1)
                                {
                                    GetComponent<PhotonView>().RPC("EnterExitRPCother", PhotonTargets.OthersBuffered, viewId);
                                }
                                print(viewId);
                            }
                            else
                            {
                                InteriorScript carInterior = hit.collider.transform.root.gameObject.GetComponent<CharacterManager>().interiorScript;

                                // The first empty seat leads to one EnterExitRPC call and the loop
                                // stops; with no empty seat nothing happens. EnterExitRPC casts
                                // its own ray to find the car again.
                                for (int i = 0; i < carInterior.DetaCh.raw.Length; i++)
                                {
                                    if (carInterior.DetaCh.raw[i].IsEmpty)
                                    {
                                        int viewId = EnterExitRPC(PhotonNetwork.player.ID);
                                        if (viewId != -1)
                                        {
                                            GetComponent<PhotonView>().RPC("EnterExitRPCother", PhotonTargets.OthersBuffered, viewId);
                                        }
                                        print(viewId);
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Leaving needs no ray, and the 0 that an exit returns is broadcast as well.
                    int viewId = EnterExitRPC(PhotonNetwork.player.ID);
                    if (viewId != -1)
                    {
                        GetComponent<PhotonView>().RPC("EnterExitRPCother", PhotonTargets.OthersBuffered, viewId);
                    }
                    print(viewId);
                }
            }
        }
        else
        {


            // For example, a distance of 2.5 allows entry below and 3.2 does not.
            Dest = Vector3.Distance(CharacterObj.transform.position, transform.position);
            if (InCar)
            {
                // Exit order: show the walking camera, detach and place the character beside the
                // car, save the car camera, then turn the main camera off.
                CharackterCamera.gameObject.SetActive(true);
                CharacterController.transform.SetParent(null);
                DownInPlase();

                // With index 3 active, 3 is saved and the view is switched after setting the count
                // to 5; any other index is saved as is. Re-entry sets the count to the saved value
                // minus one, so 3 becomes 2, before calling ChangeCamera.
                if (CameraMain.GetComponent<RCCCamManager>().cameraChangeCount == 3)
                {
                    CameraTemp = 3;

                    CameraMain.GetComponent<RCCCamManager>().cameraChangeCount = 5;
                    CameraMain.GetComponent<RCCCamManager>().ChangeCamera();

                }
                else
                {
                    CameraTemp = CameraMain.GetComponent<RCCCamManager>().cameraChangeCount;
                }
                CameraMain.SetActive(false);

                DesableForInterior();
                foreach (GameObject ButtonInCar in GetComponent<RCCCarControllerV2>().UIButtons.InCarButtons)
                {
                    ButtonInCar.SetActive(false);
                }
                foreach (GameObject ButtonOutCar in GetComponent<RCCCarControllerV2>().UIButtons.OutCarButtons)
                {
                    ButtonOutCar.SetActive(true);
                    // In joystick mode the two on-foot joystick objects stay hidden.
                    if (RCCCarController.joystickcontroller)
                    {
                        if (ButtonOutCar.name == "Joystick (1)" || ButtonOutCar.name == "Joystick (2)")
                        {
                            ButtonOutCar.SetActive(false);
                        }
                    }
                }
                InCar = false;
            }
            else
            {
                if (Dest <= 3)
                {

                    // Seated state is applied before the cameras change; if ChangeCamera leaves
                    // the count at 3, EnableForInterior runs a second time.
                    EnableForInterior();
                    CharackterCamera.gameObject.SetActive(false);

                    CameraMain.GetComponent<RCCCamManager>().cameraChangeCount = CameraTemp - 1;
                    CameraMain.GetComponent<RCCCamManager>().ChangeCamera();

                    CameraMain.SetActive(true);
                    if (CameraMain.GetComponent<RCCCamManager>().cameraChangeCount == 3)
                    {
                        EnableForInterior();
                    }

                    foreach (GameObject ButtonInCar in GetComponent<RCCCarControllerV2>().UIButtons.InCarButtons)
                    {
                        ButtonInCar.SetActive(true);
                        // Joystick mode hides the pedal and handbrake buttons, as the EnterExitRPC
                        // driver path does.
                        if (RCCCarController.joystickcontroller)
                        {
                            if (ButtonInCar.name == "Gas" || ButtonInCar.name == "Gas (1)" || ButtonInCar.name == "Handbrake" || ButtonInCar.name == "Brake")
                            {
                                ButtonInCar.SetActive(false);
                            }
                        }
                    }
                    foreach (GameObject ButtonOutCar in GetComponent<RCCCarControllerV2>().UIButtons.OutCarButtons)
                    {
                        ButtonOutCar.SetActive(false);
                    }
                    InCar = true;

                }
            }
        }
    }

    /// <summary>
    /// Puts the character in seated mode. For another player's car it resets this car's interior
    /// and seats CharIk with car's DetaCh, so car must be given then; for this car it gives driver
    /// control and the driver animator and parents the character to the interior. Physics,
    /// collisions and locomotion are then switched off and the local pose zeroed.
    /// </summary>
    public void EnableForInterior(GameObject car = null)
    {
        if (!IsMyCar)
        {
            interiorScript.ReSet();
            interiorScript.SetPlayerDown(CharIk, car.GetComponent<CarTexts>().inter.GetComponent<InteriorScript>().DetaCh);
            Debug.Log("Player On Correct CAR");
        }
        else
        {
            // Started only if off: a second call (interior camera) must not stop it again.
            if (!RCCCarController.engineRunning) RCCCarController.KillOrStartEngine();
            RCCCarController.canControl = true;
            interiorScript.IsMyCar = true;
            // The driver's animator, in place of the walking one DesableForInterior set.
            CharacterObj.GetComponent<Animator>().runtimeAnimatorController = DriverAnimations;
            CharacterController.transform.parent = GetComponent<CarTexts>().inter.transform;
            Debug.Log("Player On his car");
        }

        // Kinematic with collisions off, the seated body neither pushes nor is pushed by the car.
        CharacterController.GetComponent<Rigidbody>().isKinematic = true;
        CharIk.gameObject.GetComponent<CharacterAnimationThirdPersonIK>().enabled = false;
        CharacterController.GetComponent<CharacterThirdPerson>().enabled = false;

        CharacterController.GetComponent<Rigidbody>().detectCollisions = false;
        CharacterController.GetComponent<Rigidbody>().interpolation = RigidbodyInterpolation.None;
        CharacterController.GetComponent<CapsuleCollider>().enabled = false;

        CharacterController.GetComponent<UserControlThirdPerson>().enabled = false;


        CharacterController.transform.localPosition = new Vector3(0, 0, 0);
        CharacterController.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
        CharacterController.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
        CharacterController.SetActive(true);
        // GetInpot is cleared while seated and set again by DesableForInterior.
        CharacterController.GetComponent<CharacterInput>().GetInpot = false;
    }
    /// <summary>
    /// Reverses EnableForInterior: locomotion returns for the local player's character (or in any
    /// case in 3_T_mapCity), physics comes back and the walking animator is restored. It neither
    /// moves nor detaches the character; callers do that first with SetParent(null) and
    /// DownInPlase.
    /// </summary>
    public void DesableForInterior()
    {
        Debug.Log("DesableForInterior");

        if (SceneManager.GetActiveScene().name == "3_T_mapCity")
        {
            CharIk.gameObject.GetComponent<CharacterAnimationThirdPersonIK>().enabled = true;
            CharacterController.GetComponent<CharacterThirdPerson>().enabled = true;
            CharacterController.GetComponent<UserControlThirdPerson>().enabled = true;
        }
        else if (GetComponent<PhotonView>().isMine)
        {
            CharIk.gameObject.GetComponent<CharacterAnimationThirdPersonIK>().enabled = true;
            CharacterController.GetComponent<CharacterThirdPerson>().enabled = true;
            CharacterController.GetComponent<UserControlThirdPerson>().enabled = true;
        }
        else
        {
            // Characters of cars owned by another client keep their locomotion scripts off on this
            // client.
            CharIk.gameObject.GetComponent<CharacterAnimationThirdPersonIK>().enabled = false;
            CharacterController.GetComponent<CharacterThirdPerson>().enabled = false; ;
            CharacterController.GetComponent<UserControlThirdPerson>().enabled = false;
        }

        // Fetched here if Awake has not set it.
        if (interiorScript == null)
        {
            interiorScript = GetComponent<CarTexts>().inter.GetComponent<InteriorScript>();
        }
        // Leaving another car only releases CharIk from its seat; leaving this car calls
        // KillOrStartEngine with no running check, removes driver control and resets the interior.
        if (!IsMyCar)
        {
            interiorScript.SetPlayerUp(CharIk);
        }
        else
        {
            RCCCarController.KillOrStartEngine();
            RCCCarController.canControl = false;
            interiorScript.IsMyCar = false;
            GetComponent<CarTexts>().inter.GetComponent<InteriorScript>().ReSet();
        }


        CharacterController.GetComponent<Rigidbody>().detectCollisions = true;
        CharacterController.GetComponent<Rigidbody>().isKinematic = false;
        CharacterController.GetComponent<CapsuleCollider>().enabled = true;

        CharacterController.GetComponent<Rigidbody>().interpolation = RigidbodyInterpolation.Interpolate;
        CharacterObj.GetComponent<Animator>().runtimeAnimatorController = TempAnimationController;


        // Zeroed world rotation stands the character upright whatever the car's tilt.
        CharacterController.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
        CharacterController.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
        CharacterController.SetActive(true);
        CharacterController.GetComponent<CharacterInput>().GetInpot = true;
    }
    /// <summary>
    /// Performs an enter or exit on this client and returns what callers broadcast: 0 after an exit
    /// or when the ray hits nothing, -1 when the first hit is not a PlayerCar, otherwise the
    /// entered car's view ID. idx is the local player's ID, compared with the hit car's owner to
    /// set IsMyCar. This ray has no length limit.
    /// </summary>
    public int EnterExitRPC(int idx)
    {
        RaycastHit hit;
        Vector3 fwd = CharacterController.transform.TransformDirection(Vector3.forward * 1f);
        Debug.DrawRay(CharacterController.transform.position + Vector3.up, fwd, Color.red);
        Dest = Vector3.Distance(CharacterObj.transform.position, transform.position);
        if (InCar)
        {
            // The camera steps run only for an IsMinex car, where Awake set CameraMain and
            // CharackterCamera.
            if (GetComponent<RCCCarControllerV2>().IsMinex)
            {
                CharackterCamera.gameObject.SetActive(true);
            }
            CharacterController.transform.SetParent(null);
            DownInPlase();

            if (GetComponent<RCCCarControllerV2>().IsMinex)
            {
                if (CameraMain.GetComponent<RCCCamManager>().cameraChangeCount == 3)
                {
                    CameraTemp = 3;

                    CameraMain.GetComponent<RCCCamManager>().cameraChangeCount = 5;
                    CameraMain.GetComponent<RCCCamManager>().ChangeCamera();

                }
                else
                {
                    CameraTemp = CameraMain.GetComponent<RCCCamManager>().cameraChangeCount;
                }
                CameraMain.SetActive(false);
            }
            PhotonView pw = GetComponent<PhotonView>();
            if (pw.isMine)
            {
                // After riding in another car, the local client closes that car's interior view
                // and returns to the walking camera.
                if (RemoteCar != null)
                {
                    CharacterController.GetComponent<CharacterInput>().InteriorCam.SetActive(false);
                    RemoteCar.GetComponent<ColorPickerTester>().EnableInterior(false);
                    RemoteCar.GetComponent<CarTexts>().inter.SetActive(false);
                    CharackterCamera.gameObject.SetActive(true);
                }
            }
            foreach (GameObject ButtonInCar in GetComponent<RCCCarControllerV2>().UIButtons.InCarButtons)
            {
                ButtonInCar.SetActive(false);
            }
            foreach (GameObject ButtonOutCar in GetComponent<RCCCarControllerV2>().UIButtons.OutCarButtons)
            {
                ButtonOutCar.SetActive(true);
                if (RCCCarController.joystickcontroller)
                {
                    if (ButtonOutCar.name == "Joystick (1)" || ButtonOutCar.name == "Joystick (2)")
                    {
                        ButtonOutCar.SetActive(false);
                    }
                }
            }
            // On foot, button 3 (setDown true) is usable and 4 and 5 are not; the passenger branch
            // below reverses 3 and 5.
            if (RCCCarController.IsMinex)
            {
                MoreButtons[3].interactable = true;
                MoreButtons[4].interactable = false;
                MoreButtons[5].interactable = false;
            }
            RCCCarController.UIButtons.FaceCameraToutchBad.SetActive(false);
            DesableForInterior();
            InCar = false;
            return 0;
        }
        else
        {

            if (Physics.Raycast(CharacterController.transform.position + Vector3.up, fwd, out hit))
            {
                if (hit.collider.transform.root.gameObject.tag == "PlayerCar")
                {
                    // RemoteCar is set for the own car too, so it names the last car entered.
                    GameObject NearCar = hit.collider.transform.root.gameObject;
                    RemoteCar = NearCar;
                    if (idx == NearCar.GetComponent<PhotonView>().ownerId)
                    {
                        IsMyCar = true;
                    }
                    else
                    {
                        IsMyCar = false;
                    }
                    if (IsMyCar)
                    {
                        foreach (GameObject ButtonInCar in GetComponent<RCCCarControllerV2>().UIButtons.InCarButtons)
                        {
                            ButtonInCar.SetActive(true);
                            if (RCCCarController.joystickcontroller)
                            {
                                if (ButtonInCar.name == "Gas" || ButtonInCar.name == "Gas (1)" || ButtonInCar.name == "Handbrake" || ButtonInCar.name == "Brake")
                                {
                                    ButtonInCar.SetActive(false);
                                }
                            }
                        }
                        foreach (GameObject ButtonOutCar in GetComponent<RCCCarControllerV2>().UIButtons.OutCarButtons)
                        {
                            ButtonOutCar.SetActive(false);
                        }
                    }
                    else
                    {
                        // A passenger keeps only the Moves and Radial out-of-car buttons and no
                        // driving controls.
                        foreach (GameObject ButtonOutCar in GetComponent<RCCCarControllerV2>().UIButtons.OutCarButtons)
                        {
                            if (ButtonOutCar.name == "Moves" || ButtonOutCar.name == "Radial")
                            {
                                ButtonOutCar.SetActive(true);
                            }
                            else
                            {
                                ButtonOutCar.SetActive(false);
                            }
                        }

                        if (RCCCarController.IsMinex)
                        {
                            MoreButtons[3].interactable = false;
                            MoreButtons[4].interactable = false;
                            MoreButtons[5].interactable = true;
                        }
                        RCCCarController.UIButtons.FaceCameraToutchBad.SetActive(true);
                    }
                    // For a passenger this seats CharIk with RemoteCar's interior data; for the
                    // owner RemoteCar is not read.
                    EnableForInterior(RemoteCar);
                    if (IsMyCar)
                    {
                        CharackterCamera.gameObject.SetActive(false);
                        // Same camera restore as offline entry: saved index minus one, then
                        // ChangeCamera.
                        CameraMain.GetComponent<RCCCamManager>().cameraChangeCount = CameraTemp - 1;
                        CameraMain.GetComponent<RCCCamManager>().ChangeCamera();
                        CameraMain.SetActive(true);
                        if (CameraMain.GetComponent<RCCCamManager>().cameraChangeCount == 3)
                        {
                            EnableForInterior();
                        }
                    }
                    else
                    {
                        PhotonView pw = GetComponent<PhotonView>();
                        if (pw.isMine)
                        {
                            CharackterCamera.gameObject.SetActive(false);
                            // A passenger looks through the interior orbit camera of the car being
                            // ridden.
                            CharacterController.GetComponent<CharacterInput>().InteriorCam.SetActive(true);
                            RemoteCar.GetComponent<ColorPickerTester>().EnableInterior(true);
                            RemoteCar.GetComponent<CarTexts>().inter.SetActive(true);
                        }
                    }


                    if (IsMyCar)
                    {
                        CharacterObj.GetComponent<Animator>().runtimeAnimatorController = DriverAnimations;
                    }
                    else
                    {
                        CharacterObj.GetComponent<Animator>().runtimeAnimatorController = InCarAnimations;
                    }

                    InCar = true;

                    // OtherPlayerId holds the car owner so OnPhotonPlayerDisconnected can eject
                    // this passenger; for the own car it is the local player's ID and is not acted
                    // on because IsMyCar is true.
                    OtherPlayerId = RemoteCar.GetComponent<PhotonView>().ownerId;
                    return RemoteCar.GetComponent<PhotonView>().viewID;
                }
                else
                {
                    return -1;
                }
            }
            else
                return 0;
        }
    }
    /// <summary>
    /// RPC that seats this car's character in the car whose view ID is VID, as driver when VID is
    /// this car's own view. The loop checks every view without stopping. It changes no buttons and
    /// leaves OtherPlayerId as it was.
    /// </summary>
    [PunRPC]
    public void otherPlayerOnCar(int VID)
    {
        PhotonView[] views = FindObjectsOfType<PhotonView>();
        foreach (PhotonView view in views)
        {
            if (VID == GetComponent<PhotonView>().viewID)
            {
                IsMyCar = true;
            }
            else if (view.viewID == VID)
            {
                CarR = view.gameObject;
                IsMyCar = false;
            }
        }

        EnableForInterior(CarR);
        if (IsMyCar)
        {
            CharackterCamera.gameObject.SetActive(false);
            CameraMain.GetComponent<RCCCamManager>().cameraChangeCount = CameraTemp - 1;
            CameraMain.GetComponent<RCCCamManager>().ChangeCamera();
            CameraMain.SetActive(true);
            if (CameraMain.GetComponent<RCCCamManager>().cameraChangeCount == 3)
            {
                EnableForInterior();
            }
        }
        else
        {
            PhotonView pw = GetComponent<PhotonView>();
            if (pw.isMine)
            {
                CharackterCamera.gameObject.SetActive(false);
                CharacterController.GetComponent<CharacterInput>().InteriorCam.SetActive(true);
                CarR.GetComponent<ColorPickerTester>().EnableInterior(true);
                CarR.GetComponent<CarTexts>().inter.SetActive(true);
            }
        }


        if (IsMyCar)
        {
            CharacterObj.GetComponent<Animator>().runtimeAnimatorController = DriverAnimations;
        }
        else
        {
            CharacterObj.GetComponent<Animator>().runtimeAnimatorController = InCarAnimations;
        }

        InCar = true;
    }
    /// <summary>
    /// Runs on other clients' copies of this car after EnterExitRPC was broadcast. Each copy flips
    /// by its own InCar: a seated copy steps out without reading VID, a walking copy is seated in
    /// the car named by VID. No cameras or buttons change here.
    /// </summary>
    [PunRPC]
    public void EnterExitRPCother(int VID)
    {
        if (InCar)
        {
            CharacterController.transform.SetParent(null);
            DownInPlase();
            DesableForInterior();
            InCar = false;
        }
        else
        {
            PhotonView[] views = FindObjectsOfType<PhotonView>();
            foreach (PhotonView view in views)
            {
                // The own-car test does not depend on view, so the loop ends on its first pass
                // whenever VID is this car's view.
                if (VID == GetComponent<PhotonView>().viewID)
                {
                    IsMyCar = true;
                    Debug.Log("We Found Our CAR...   ");
                    break;
                }
                else if (view.viewID == VID)
                {
                    CarR = view.gameObject;
                    Debug.Log("THIS IS NOT Our CAR,,,   " + view.gameObject);
                    IsMyCar = false;
                    break;
                }
            }
            // When IsMyCar is true, EnableForInterior does not read CarR.
            EnableForInterior(CarR);
            if (IsMyCar)
            {
                // Remote copies of a driven car also get the engine running and control turned on.
                if (!RCCCarController.engineRunning) RCCCarController.KillOrStartEngine();
                RCCCarController.canControl = true;
            }

            if (IsMyCar)
            {
                CharacterObj.GetComponent<Animator>().runtimeAnimatorController = DriverAnimations;
            }
            else
            {
                CharacterObj.GetComponent<Animator>().runtimeAnimatorController = InCarAnimations;
            }

            InCar = true;
        }
    }

    /// <summary>
    /// Photon callback that only logs the joining player.
    /// </summary>
    public void OnPhotonPlayerConnected(PhotonPlayer player)
    {
        Debug.Log("OnPhotonPlayerConnected   " + player.name);
    }
    /// <summary>
    /// Owner ID of the car this character rides in, -1 when not riding as a passenger.
    /// </summary>
    int OtherPlayerId = -1;
    public void OnPhotonPlayerDisconnected(PhotonPlayer player)
    {
        // A passenger whose driver left, or who is leaving itself, runs an exit. The value viewId
        // is sent without the -1 check because an occupant exit always returns 0.
        if (OtherPlayerId != -1 && InCar && !IsMyCar)
        {
            if (player.ID == OtherPlayerId || player.ID == PhotonNetwork.player.ID)
            {
                if (GetComponent<PhotonView>().isMine)
                {
                    int viewId = EnterExitRPC(PhotonNetwork.player.ID);
                    GetComponent<PhotonView>().RPC("EnterExitRPCother", PhotonTargets.OthersBuffered, viewId);
                    OtherPlayerId = -1;
                    Debug.Log("Player Disconnected xmxmxmxxm" + player.name);
                }
            }
        }

        // When the leaving player owns this car, the character is released from any seat it held
        // in another car, the car's interior is reset and the character object destroyed.
        if (player.ID == GetComponent<PhotonView>().ownerId)
        {
            if (InCar && !IsMyCar) interiorScript.SetPlayerUp(CharIk);
            GetComponent<CarTexts>().inter.GetComponent<InteriorScript>().ReSet();

            Destroy(CharacterController);
            Debug.Log("Player Disconnected xmxmxmxxm" + player.name);
        }
    }
    /// <summary>
    /// Places the detached character beside the car by seat index interiorScript.x: -1 and 1 move
    /// it 1.3 units along the car's left, 0 and 2 along its right, each also 2 units up in world
    /// space; any other index leaves it in place. The offsets add to its current position, so
    /// callers run this after unparenting and before anything else moves it.
    /// </summary>
    public void DownInPlase()
    {
        if (interiorScript == null)
        {
            interiorScript = GetComponent<CarTexts>().inter.GetComponent<InteriorScript>();
        }
        if (interiorScript.x == -1)
        {
            CharacterController.transform.position += -transform.right * 1.3f;
            CharacterController.transform.position += Vector3.up * 2.0f;
        }
        else if (interiorScript.x == 0 || interiorScript.x == 2)
        {
            CharacterController.transform.position += transform.right * 1.3f;
            CharacterController.transform.position += Vector3.up * 2.0f;
        }
        else if (interiorScript.x == 1)
        {
            CharacterController.transform.position += -transform.right * 1.3f;
            CharacterController.transform.position += Vector3.up * 2.0f;
        }
    }

    /// <summary>
    /// Fires the named animator trigger on the character model; the names come from the button
    /// bindings in Awake.
    /// </summary>
    public void AnimatoinMoves(string Triger)
    {
        CharacterObj.GetComponent<Animator>().SetTrigger(Triger);
    }
    /// <summary>
    /// Sets setDown in the character's control state; button 3 passes true and button 4 false.
    /// </summary>
    public void AnimatoinMovesx(bool Triger)
    {
        CharacterController.GetComponent<UserControlThirdPerson>().state.setDown = Triger;
    }
    /// <summary>
    /// Gives the interior orbit camera zero world rotation.
    /// </summary>
    public void InetFaceCamera()
    {
        UltimateOrbitCamera orbitCamera = CharacterController.GetComponent<CharacterInput>().InteriorCam.GetComponent<UltimateOrbitCamera>();
        orbitCamera.transform.rotation = Quaternion.Euler(0, 0, 0);
    }
}
