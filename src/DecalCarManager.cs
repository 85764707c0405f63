/*
 * Attaches a runtime decal rig to a car, restores and stores its decals, and toggles front and
 * rear bumper parts. Awake creates the CarDecals prefab under the chassis and points it at the
 * body mesh. Start, a coroutine, later finds that instance, gives it the color picker's decal
 * picker and calls LoadDecals. LoadDecals and SaveDecals both walk the updater's projectors in
 * order and pair each one with one saved entry by position, so they rely on the same projector
 * order. The remaining public methods forward to the updater and need Start to have set
 * DecalRunTime first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Dalbedor.DecalSystem;
using Dalbedor.DecalSystem.Example;

/// <summary>
/// Manages the decals of a car and their saving and loading.
/// </summary>
public class DecalCarManager : MonoBehaviour{ 



         public int WindowsMaterialNumber;


	public RuntimeDecalsUpdater    DecalRunTime;
	private ColorPickerTester CarDeta;
	/// <summary>
	/// Serializer shared by LoadDecals and SaveDecals; the car's own decals are stored under the
	/// car name plus "Decal".
	/// </summary>
	DecalSaveLoad.DecalSaveData DecalsSerilaize = new DecalSaveLoad.DecalSaveData();
	/// <summary>
	/// Entries last read or about to be written. DeSerializeDecals may return null, and both
	/// LoadDecals and SaveDecals allow for that.
	/// </summary>
	private List<DecalSaveLoad.Decalsserialization> DecalsList = new List<DecalSaveLoad.Decalsserialization>();
	/// <summary>
	/// Index into the loaded list; each LoadDecals starts it again at 0.
	/// </summary>
	private int count;
	/// <summary>
	/// When set, Awake looks up the FT and RT children of the car body. The bumper methods use FT
	/// and RT, so they need this flag.
	/// </summary>
	public bool IsDeBumber;


	private GameObject DecalObj;
	/// <summary>
	/// Toggle states start true, so the first DesableFT or DesableRT call hides the part.
	/// </summary>
	private bool frontBumperShown=true;
	private bool rearBumperShown=true;
	[HideInInspector]
	public  GameObject FT;
	[HideInInspector]
	public  GameObject RT;
	[HideInInspector]
	public  GameObject XT;
	[HideInInspector]
	public  float FrontBumper;
	[HideInInspector]
	public  float RearBumper;




    void Awake()
	{

		// Outside the Online scene the voice components are removed from this car.
		if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != "Online") {

			Destroy(GetComponent<PhotonVoiceRecorder>());
			Destroy(GetComponent<PhotonVoiceSpeaker>());

		}

        CarDeta = GetComponent<ColorPickerTester>();


		if (IsDeBumber) {
			
			FT = CarDeta.CarBody.transform.Find("FT").gameObject;  
			RT = CarDeta.CarBody.transform.Find("RT").gameObject;  

		}


		// The prefab is spawned at Vector3.one in world space, then reparented and zeroed, so only
		// its pose relative to the chassis matters.
		DecalObj  = Instantiate(Resources.Load("CarDecals"), Vector3.one , Quaternion.identity )  as GameObject;


		DecalObj.transform.parent = GetComponent<RCCCarControllerV2>().chassis.transform;



		DecalObj.transform.localPosition = new Vector3(0,0,0);
		DecalObj.transform.localRotation = Quaternion.identity;

		// Points the first mesh filter slot of the new updater at the car body mesh.
		DecalObj.GetComponent<RuntimeDecalsUpdater>().m_AffectedMeshFilters[0] = GetComponent<ColorPickerTester>().CarBodyMehs.GetComponent<MeshFilter>();


	}

	/// <summary>
	/// Flips FT and the grandparent of the front text between hidden and shown. It records the
	/// result as code 2 or 4 so that LoadFrontBump can restore it.
	/// </summary>
	public void DesableFT ()
	{
		if (frontBumperShown) {
			FT.SetActive(false);
			frontBumperShown = false;
			GetComponent<CarTexts>().FrontCarCharAR.transform.parent.transform.parent.gameObject.SetActive(false);
			FrontBumper = 2;
		} else {
			FT.SetActive(true);
			frontBumperShown = true;
			GetComponent<CarTexts>().FrontCarCharAR.transform.parent.transform.parent.gameObject.SetActive(true);
			FrontBumper = 4;
		}


	}

	/// <summary>
	/// Rear counterpart of DesableFT, writing the same 2 and 4 codes to RearBumper.
	/// </summary>
	public void DesableRT ()
	{
		
		if (rearBumperShown) {
			RT.SetActive(false);
			rearBumperShown = false;
			GetComponent<CarTexts>().rearCarCharAR.transform.parent.transform.parent.gameObject.SetActive(false);
			RearBumper = 2;
		} else {
			RT.SetActive(true);
			rearBumperShown = true;
			GetComponent<CarTexts>().rearCarCharAR.transform.parent.transform.parent.gameObject.SetActive(true);
			RearBumper = 4;
		}

	}


	// Use this for initialization
	IEnumerator Start ()
	{

		// In the Online scene the rig's local pose is zeroed again after a one-second wait.
		if (Application.loadedLevelName == "Online") {
			yield return new WaitForSeconds(1f);

			DecalObj.transform.localPosition = new Vector3 (0, 0, 0);
			DecalObj.transform.localRotation = Quaternion.identity;
		}


		// Unity names the object Awake instantiated "CarDecals(Clone)", so this finds it under the
		// chassis. DecalRunTime must be set before LoadDecals walks its projectors.
		DecalRunTime = GetComponent<RCCCarControllerV2>().chassis.transform.Find("CarDecals(Clone)").gameObject.GetComponent<RuntimeDecalsUpdater>();
		DecalRunTime.decalPicker = GetComponent<ColorPickerTester>().decalPicker;
		yield return new WaitForSeconds(0.1f);
		LoadDecals();

	}


	/// <summary>
	/// Applies a saved bumper code and sets the toggle flag to match. Any value other than 2 or 4
	/// leaves the bumper unchanged.
	/// </summary>
	public void LoadFrontBump (float bum)
	{
		
		if (bum == 2) {
			FT.SetActive(false);
			frontBumperShown = false;

			GetComponent<CarTexts>().FrontCarCharAR.transform.parent.transform.parent.gameObject.SetActive(false);

		} else if (bum == 4) {
			FT.SetActive(true);
			frontBumperShown = true;
			GetComponent<CarTexts>().FrontCarCharAR.transform.parent.transform.parent.gameObject.SetActive(true);
		}
	}


	/// <summary>
	/// Rear counterpart of LoadFrontBump, using the same 2 and 4 codes.
	/// </summary>
	public void LoadRearBump (float bum)
	{
		if (bum == 2) {
			RT.SetActive(false);
			rearBumperShown = false;
			GetComponent<CarTexts>().rearCarCharAR.transform.parent.transform.parent.gameObject.SetActive(false);
		} else if (bum == 4) {
			RT.SetActive(true);
			rearBumperShown = true;
			GetComponent<CarTexts>().rearCarCharAR.transform.parent.transform.parent.gameObject.SetActive(true);
		}

	}
	/// <summary>
	/// Loads the decals.
	/// </summary>
	public void LoadDecals()
	{



		// An earlier load without saved decals leaves the list null.
		if (DecalsList != null) {
			DecalsList.Clear();
		}
		count = 0;


		if (Application.loadedLevelName == "Online") {
			// The local owner's car reads its own saved key. Other players' cars read the
			// DecalsDeta string on their controller, passed with the second argument true.
			if (GetComponent<PhotonView>().isMine) {
				DecalsList = DecalsSerilaize.DeSerializeDecals (CarDeta.CarName + "Decal", false);
			} else {
				DecalsList = DecalsSerilaize.DeSerializeDecals (GetComponent<RCCCarControllerV2> ().DecalsDeta, true);
			}


		} else {

			DecalsList = DecalsSerilaize.DeSerializeDecals (CarDeta.CarName + "Decal", false);

		}



		if (DecalsList != null) {

			// Projector i takes saved entry i. With 3 entries and 5 projectors, projectors 0 to 2
			// are updated and 3 and 4 keep their state; entries beyond the projector count are
			// ignored.
			foreach ( DS_DecalProjector Decal in DecalRunTime.a_Projector ) {

				if (count < DecalsList.Count) {

					Decal.transform.localPosition = DecalsList [count].DecalPos;
					Decal.transform.localRotation = DecalsList [count].DecalRot;
					Decal.transform.localScale = DecalsList [count].DecalScale;

					// SaveDecals stores the color as a hex string, and this turns it back into a
					// color.
					Decal.vertexColor = ColorPickerTester.Hex2RGB (DecalsList [count].DecalColor.ToString ());

					Decal.uv1RectangleIndex = DecalsList [count].DecalImage;
					DecalRunTime.UpdateProjector (Decal);

					// In the 1_gameUi scene the menu is told which image each slot holds.
					if (Application.loadedLevelName == "1_gameUi") {

						Camera.main.GetComponent<MenuDecalManagers> ().InetDecalStecersMenu (count, DecalsList [count].DecalImage);

					}

					count++;

				}

			}

		}

	}



	/// <summary>
	/// Writes one entry per projector, in projector order, always to the car's own key; there is no
	/// Online branch here.
	/// </summary>
	public void SaveDecals()
	{


		if (DecalsList == null) {
			DecalsList = new List<DecalSaveLoad.Decalsserialization>();

		} else {

			DecalsList.Clear ();

		}



		foreach ( DS_DecalProjector Decal in DecalRunTime.a_Projector ) {

			DecalsList.Add(new DecalSaveLoad.Decalsserialization(Decal.transform.localPosition, Decal.transform.localRotation, Decal.transform.localScale, ColorPickerTester.ColorToHex (Decal.vertexColor), Decal.uv1RectangleIndex
			    ));


		}



		DecalsSerilaize.serializeDecalS(CarDeta.CarName + "Decal", DecalsList);


	}

	/// <summary>
	/// This method and the ones below forward to DecalRunTime, so they need Start to have assigned
	/// it.
	/// </summary>
	public void RemoveDecals(int value)
	{

		DecalRunTime.RemoveDecals (value);
	}

	public void StartDecal(bool StartD)
	{
		DecalRunTime.xmx = StartD;

	}


	public void FlipX()
	{
		DecalRunTime.FlipDecalX();
	}

	public void FlipY()
	{
		DecalRunTime.FlipDecalY();

	}

	public void RotateDecals(float value)
	{

		DecalRunTime.RotateDecals ( value);
	}

	public void editMode()
	{

		DecalRunTime.editMode();
	}

	public void StopEditMode()
	{

		DecalRunTime.StopEditMode();
	}

	public void EnableMove()
	{

		DecalRunTime.EnableMove();
	}

}
