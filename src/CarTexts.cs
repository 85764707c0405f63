/*
 * Builds a car's visible wheels and the wheel colliders beneath them, lets sliders change them,
 * and saves and restores those choices per car through PlayerPrefs. Awake reads the collider and
 * wheel transforms from RCCCarControllerV2 into two lists in the same order: front left, front
 * right, rear left, rear right, then two extra rear wheels on six-wheel cars. It then hangs a
 * model driven by TireSizeC under each wheel and, outside the 1_gameUi scene, mounts an interior.
 * Start waits, applies the shared rim, tyre and disk materials, reloads the saved setup through
 * DeserializWheels and, outside 1_gameUi, gives each wheel two LOD levels. The slider methods read
 * ChangeType (0 both axles, 1 front, 2 rear) to choose which entries change, rebuild those wheels
 * and refresh their materials, and serializWheelsDeta writes the front and rear values back under
 * the car name plus "Wheels".
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

using ch.sycoforge.Decal;

public class CarTexts : MonoBehaviour
{
	#region FrontResults
	public Text FrontText;
	public Text RearText;
	public Text rearCarNumberAR, rearCarNumberEN, rearCarCharAR, rearCarCharEN;
	public Text FrontCarNumberAR, FrontCarNumberEN, FrontCarCharAR, FrontCarCharEN;
	#endregion
	#region Wheel	
	/// <summary>
	/// Visual wheel objects in controller order: 0 front left, 1 front right, 2 rear left, 3 rear
	/// right, and 4 and 5 the extra rear pair when Is6X6wheels is set. WheelsColliders, TireSizex
	/// and the cached renderer lists use the same indexes.
	/// </summary>
	public List<GameObject> Wheels = new List<GameObject>();
	public List<GameObject> WheelsColliders = new List<GameObject>();
	/// <summary>
	/// One TireSizeC per wheel, added in Awake on the "wheelsch" child; every method here that
	/// changes its width, rimsize, profile or tireOffset calls CreateWheel afterwards.
	/// </summary>
	public List<TireSizeC> TireSizex = new List<TireSizeC>();

	private RCCCarControllerV2 rCCCarController;
	/// <summary>
	/// Holds every object tagged wheelsx in the scene at Awake, and all of them are destroyed, not
	/// only those under this car.
	/// </summary>
	private GameObject[] Oldrims;
	public RimsManagers rimsManagers;
	/// <summary>
	/// Rim prefab paths; only the first entry is read in this class, as the starting rim model for
	/// every new wheel.
	/// </summary>
	string[] RimsResorces;

	/// <summary>
	/// Position counter for Awake's wheel loop; it equals the index into Wheels and decides which
	/// models get the flipped rotation.
	/// </summary>
	private int wheelPlace;
    /// <summary>
    /// Saved with the wheel data and passed to each RCCWheelCollider.values coroutine in Start; 6
    /// holds until DeserializWheels loads a saved value.
    /// </summary>
    [HideInInspector]
    public int WheelsType=6;
    /// <summary>
    /// Renderer caches for tyres, brake disks and rims, filled by GetSlidUpdateForMat,
    /// GetDiskUpdateForMat and RimMaterials. An empty list, or a null first or fourth entry, makes
    /// the owning method rebuild its cache.
    /// </summary>
    public List<MeshRenderer> SlidTire = new List<MeshRenderer>();
	public List<MeshRenderer> Disks = new List<MeshRenderer>();
	public List<MeshRenderer> RimMesh = new List<MeshRenderer>();
	/// <summary>
	/// ColorPickerTester on this object, fetched in GlassColor; it supplies the window body and the
	/// rear light material.
	/// </summary>
	ColorPickerTester CarDeta;
	/// <summary>
	/// Glass material created in GlassColor; DeserializWheels recolours it, and serializWheelsDeta
	/// saves its colour as hex.
	/// </summary>
	[HideInInspector]
	public Material WindowsColorInstance;
	/// <summary>
	/// Counts the materials passed over before the glass slot in GlassColor. It is a field, so its
	/// count carries across calls.
	/// </summary>
	int MatNum;
    /// <summary>
    /// Written into the save data as CarInteriorNumber. Awake picks the interior prefab from the
    /// CurrentInterior PlayerPrefs key, not from this field.
    /// </summary>
    [HideInInspector]
    public int CurrentInterior;
    /// <summary>
    /// Interior instance created in Awake, parented to the chassis and hidden; it stays null in the
    /// 1_gameUi scene.
    /// </summary>
    public GameObject inter;
	Material GlassWindwosTemp;

	#endregion
	/// <summary>
	/// Replaces the car's window material with a new fully glossy Standard material of the given
	/// colour. It walks the window renderer's materials. When it reaches the slot named
	/// "GeneralWindows (Instance)", MatNum holds the number of non-glass materials seen before it,
	/// which is that slot's index when MatNum starts at zero, and the array holding the new
	/// material is assigned back to the renderer. Every other slot advances MatNum. A slot named as
	/// the rear light material plus " (Instance)" becomes CarDeta.RearLightMat, so RearLightMat
	/// then refers to the material on the renderer.
	/// </summary>
	public void GlassColor(Color Gcolor)
    {
		WindowsColorInstance = new Material(Shader.Find("Standard"));
		WindowsColorInstance.color = Gcolor;
		WindowsColorInstance.SetFloat("_Glossiness", 1f);
		CarDeta = GetComponent<ColorPickerTester>();

		//-------------------------
		//save glass index that found in to all mat
		MeshRenderer windowsRenderer = CarDeta.CarWindwosBody.GetComponent<MeshRenderer>();
		// Renderer.materials hands back a copy, so the new material is put into this array and the
		// array is assigned back to the renderer.
		Material[] materials = windowsRenderer.materials;
		foreach (Material mat in windowsRenderer.materials)
		{
			if (mat.name == "GeneralWindows (Instance)")
			{
				windowsRenderer.materials[MatNum] = WindowsColorInstance;
				materials[MatNum] = WindowsColorInstance;
				windowsRenderer.materials = materials;
			}
			else
			{
				if (mat.name == CarDeta.RearLightMat.name + " (Instance)")
				{
					CarDeta.RearLightMat = mat;
				}
				MatNum++;
			}
		}
		//---------------------------
	}
	/// <summary>
	/// Sets up the wheel rig once per car, and the order matters. The materials and path arrays
	/// exist before any wheel is built. Both lists are filled before the loop that adds a TireSizeC
	/// to each wheel. TireSizex must hold four or six entries before the offsets at the end are
	/// applied. Is6X6wheels has to be set in the inspector before Awake, because it decides whether
	/// the extra rear colliders and transforms are read.
	/// </summary>
	void Awake()
    {
        //save police default wheels value ones 
        if (GetComponent<ColorPickerTester>().CarName == "Ford_police" || GetComponent<ColorPickerTester>().CarName=="FJ_Police")
        {
            // Each police car checks only its own key, so DwheelDeta is written there only when
            // nothing is saved for that car.
            if (GetComponent<ColorPickerTester>().CarName == "Ford_police" && PlayerPrefs.GetString("Ford_policeWheels").Length < 5)
            {
                // A saved string shorter than 5 characters counts as missing here;
                // DeserializWheels later applies its own stricter test of under 10.
                PlayerPrefs.SetString(GetComponent<ColorPickerTester>().CarName + "Wheels", DwheelDeta);
            }
            if (GetComponent<ColorPickerTester>().CarName == "FJ_Police" && PlayerPrefs.GetString("FJ_PoliceWheels").Length < 5)
            {
                PlayerPrefs.SetString(GetComponent<ColorPickerTester>().CarName + "Wheels", DwheelDeta);
            }
        }

        //---------------------------
        GlassColor(Color.black);
		// One rim material shared by every wheel: metallic 0.7, smoothness 0.4, grey.
		// ColorPickerTester receives it through MyRimColore at the end of Awake and again in each
		// RimMaterials call.
		RimMaterial = new Material(Shader.Find("Standard"));
		RimMaterial.SetFloat("_Metallic", 0.7f);
		RimMaterial.SetFloat("_Glossiness", .4f);
		RimMaterial.color = Color.gray;
		//------------
		DiskMaterial = new Material(Shader.Find("Legacy Shaders/Transparent/Diffuse"));
		// The tyre and disk materials start without textures; GetSlidUpdateForMat and
		// GetDiskUpdateForMat load textures into them from the path arrays below.
		TireMaterial = new Material(Shader.Find("Mobile/Diffuse"));
		//-----------
		ChangeType = 0;
		// Thirty rim prefab paths in the Resources folder.
		RimsResorces = new string[] {
							"RedyRim/Rim_1",
							"RedyRim/Rim_2",
							"RedyRim/Rim_3",
							"RedyRim/Rim_4",
							"RedyRim/Rim_5",
							"RedyRim/Rim_6",
							"RedyRim/Rim_7",
							"RedyRim/Rim_8",
							"RedyRim/Rim_9",
							"RedyRim/Rim_10",
							"RedyRim/Rim_11",
							"RedyRim/Rim_12",
							"RedyRim/Rim_13",
							"RedyRim/Rim_14",
							"RedyRim/Rim_15",
							"RedyRim/Rim_16",
							"RedyRim/Rim_17",
							"RedyRim/Rim_18",
							"RedyRim/Rim_19",
							"RedyRim/Rim_20",
							"RedyRim/Rim_21",
							"RedyRim/Rim_22",
							"RedyRim/Rim_23",
							"RedyRim/Rim_24",
							"RedyRim/Rim_25",
							"RedyRim/Rim_26",
							"RedyRim/Rim_27",
							"RedyRim/Rim_28",
							"RedyRim/Rim_29",
							"RedyRim/Rim_30"
							};
		//--------------
		TireTexture = new string[]{
			"TireAndDisk/Tire_1",
			"TireAndDisk/Tire_2",
			"TireAndDisk/Tire_3",
			"TireAndDisk/Tire_4",
			"TireAndDisk/Tire_5",
			"TireAndDisk/Tire_6",
			"TireAndDisk/Tire_7",
			"TireAndDisk/Tire_8",
			"TireAndDisk/Tire_9",
			"TireAndDisk/Tire_10",
		};

		// Eight brake disk texture paths and, above them, ten tyre texture paths; the texture
		// indexes wrap around within these lengths.
		DisksTexture = new string[]{
			"TireAndDisk/brake_1",		
			"TireAndDisk/brake_2",		
			"TireAndDisk/brake_3",		
			"TireAndDisk/brake_4",		
			"TireAndDisk/brake_5",		
			"TireAndDisk/brake_6",		
			"TireAndDisk/brake_7",		
			"TireAndDisk/brake_8",
		};
		//------------
		rCCCarController = GetComponent<RCCCarControllerV2>();
		//-----------------------
		Oldrims = GameObject.FindGameObjectsWithTag("wheelsx");
		foreach (GameObject rims in Oldrims)
		{
			Destroy(rims);
		}
		// Colliders are added in the same order as the wheels below, because the two lists are
		// indexed together everywhere else.
		WheelsColliders.Add(rCCCarController.FrontLeftWheelCollider.gameObject);
		WheelsColliders.Add(rCCCarController.FrontRightWheelCollider.gameObject);
		WheelsColliders.Add(rCCCarController.RearLeftWheelCollider.gameObject);
		WheelsColliders.Add(rCCCarController.RearRightWheelCollider.gameObject);

        if (Is6X6wheels == true)
        {
            // The extra colliders are read only when Is6X6wheels is set; they then occupy indexes
            // 4 and 5.
            WheelsColliders.Add(rCCCarController.ExtraRearWheelsCollider[0].gameObject);
            WheelsColliders.Add(rCCCarController.ExtraRearWheelsCollider[1].gameObject);
        }

		Wheels.Add(rCCCarController.FrontLeftWheelTransform.gameObject);
		Wheels.Add(rCCCarController.FrontRightWheelTransform.gameObject);
		Wheels.Add(rCCCarController.RearLeftWheelTransform.gameObject);
		Wheels.Add(rCCCarController.RearRightWheelTransform.gameObject);

        if (Is6X6wheels == true)
        {
            Wheels.Add(rCCCarController.ExtraRearWheelsTransform[0].gameObject);
            Wheels.Add(rCCCarController.ExtraRearWheelsTransform[1].gameObject);
        }

		foreach (GameObject wheel in Wheels)
		{
			// Each wheel gets a fresh child named "wheelsch" at its origin; Start later finds it
			// by that name to build the high-detail LOD level.
			GameObject model = new GameObject("wheelsch");
			model.transform.parent = wheel.transform;
			model.transform.localPosition = new Vector3(0, 0, 0);
			model.transform.localRotation = new Quaternion(0, 0, 0, 0);
			// Wheels 1 and 3 (front right and rear right) and, on six-wheel cars, wheel 5 get a
			// quaternion with 180 in its y component instead of the zero one given to the others.
			if (wheelPlace == 1 || wheelPlace == 3)
			{
				model.transform.localRotation = new Quaternion(0, 180, 0, 0);
			}
			if (Is6X6wheels==true && wheelPlace == 5)
			{
				model.transform.localRotation = new Quaternion(0, 180, 0, 0);
			}
			// Every model starts with the first rim prefab and is built once here. It is built
			// again at the end of Awake, after tireOffset is set.
			model.AddComponent<TireSizeC>();
			TireSizex.Add(model.GetComponent<TireSizeC>());
			model.GetComponent<TireSizeC>().rimModel = Resources.Load(RimsResorces[0]) as GameObject;
			model.GetComponent<TireSizeC>().CreateWheel();
			wheelPlace++;
		}
		// RimsManagers is added to the parent of the front left wheel; DeserializWheels drives it
		// through rimNum, RearrimNum and ChangeType.
		rimsManagers = Wheels[0].transform.parent.gameObject.AddComponent<RimsManagers>();
        // The menu scene 1_gameUi gets no interior. Elsewhere the prefab path is Interior00 plus
        // the saved CurrentInterior number, default 0, so 3 loads "Interiors/Interior003".
        if(SceneManager.GetActiveScene().name != "1_gameUi")
        {
			inter = Instantiate(Resources.Load("Interiors/Interior00"+ PlayerPrefs.GetInt("CurrentInterior",0))) as GameObject;
			inter.transform.parent = rCCCarController.chassis.transform;

			inter.transform.localPosition = new Vector3(0, 0, 0);
			inter.SetActive(false);
            // The main camera's wheelCamera points at the interior camera position only when the
            // controller's IsMinex is set; that position is moved under the car controller in
            // either case.
            if (rCCCarController.IsMinex == true)
            {
				Camera.main.GetComponent<RCCCamManager>().wheelCamera = inter.GetComponent<InteriorScript>().CameraPos;
            }
            inter.GetComponent<InteriorScript>().CameraPos.transform.parent = rCCCarController.transform;

			// Hands the interior's steering wheel, speed and RPM transforms to the controller.
			rCCCarController.SteeringWheel = inter.GetComponent<InteriorScript>().Steer.transform;
			rCCCarController.SpeedNCar = inter.GetComponent<InteriorScript>().Speed.transform;
			rCCCarController.RbmNCar = inter.GetComponent<InteriorScript>().RPM.transform;


		}

        //-----------------------------
        TireSizex[0].tireOffset = 0.8f;
		TireSizex[1].tireOffset = 0.8f;
		TireSizex[2].tireOffset = 0.8f;
		TireSizex[3].tireOffset = 0.8f;
        if (Is6X6wheels == true)
        {
            TireSizex[4].tireOffset = 0.8f;
            TireSizex[5].tireOffset = 0.8f;
        }
        // Every tyre was given tireOffset 0.8 just above, and all are now rebuilt; this is the
        // second build of each model in Awake.
        TireSizex[0].CreateWheel();
		TireSizex[1].CreateWheel();
		TireSizex[2].CreateWheel();
		TireSizex[3].CreateWheel();
        if (Is6X6wheels == true)
        {
            TireSizex[4].CreateWheel();
            TireSizex[5].CreateWheel();
        }
        // From here on, ColorPickerTester holds the same rim material object that every rim uses.
        GetComponent<ColorPickerTester>().MyRimColore = RimMaterial;

	}
    /// <summary>
    /// Sets wheel track by moving colliders sideways. Each left collider takes value as its local x
    /// and each right collider takes its absolute value, so -0.8 puts the left at -0.8 and the
    /// right at 0.8, while a positive value puts both sides at the same x. ChangeType 0 moves every
    /// axle, 1 only the front pair, and 2 the rear pair plus the extra pair on six-wheel cars; any
    /// other ChangeType changes nothing. UpdateWheels runs after each move.
    /// </summary>
    public void SwapWheelsFront(float value)
    {
		if (ChangeType == 0)
		{
			WheelsColliders[0].transform.localPosition = new Vector3(value, WheelsColliders[0].transform.localPosition.y, WheelsColliders[0].transform.localPosition.z);
			WheelsColliders[1].transform.localPosition = new Vector3(Mathf.Abs(value), WheelsColliders[1].transform.localPosition.y, WheelsColliders[1].transform.localPosition.z);
			WheelsColliders[2].transform.localPosition = new Vector3(value, WheelsColliders[2].transform.localPosition.y, WheelsColliders[2].transform.localPosition.z);
			WheelsColliders[3].transform.localPosition = new Vector3(Mathf.Abs(value), WheelsColliders[3].transform.localPosition.y, WheelsColliders[3].transform.localPosition.z);

            if (Is6X6wheels == true)
            {
                WheelsColliders[4].transform.localPosition = new Vector3(value, WheelsColliders[4].transform.localPosition.y, WheelsColliders[4].transform.localPosition.z);
                WheelsColliders[5].transform.localPosition = new Vector3(Mathf.Abs(value), WheelsColliders[5].transform.localPosition.y, WheelsColliders[5].transform.localPosition.z);
            }
            rCCCarController.UpdateWheels();
        }
        else if (ChangeType == 1)
        {
			WheelsColliders[0].transform.localPosition = new Vector3(value, WheelsColliders[0].transform.localPosition.y, WheelsColliders[0].transform.localPosition.z);
			WheelsColliders[1].transform.localPosition = new Vector3(Mathf.Abs(value), WheelsColliders[1].transform.localPosition.y, WheelsColliders[1].transform.localPosition.z);
            rCCCarController.UpdateWheels();
		}
        else if (ChangeType == 2)
        {
			WheelsColliders[2].transform.localPosition = new Vector3(value, WheelsColliders[2].transform.localPosition.y, WheelsColliders[2].transform.localPosition.z);
			WheelsColliders[3].transform.localPosition = new Vector3(Mathf.Abs(value), WheelsColliders[3].transform.localPosition.y, WheelsColliders[3].transform.localPosition.z);

            if (Is6X6wheels == true)
            {
                WheelsColliders[4].transform.localPosition = new Vector3(value, WheelsColliders[4].transform.localPosition.y, WheelsColliders[4].transform.localPosition.z);
                WheelsColliders[5].transform.localPosition = new Vector3(Mathf.Abs(value), WheelsColliders[5].transform.localPosition.y, WheelsColliders[5].transform.localPosition.z);
            }
            rCCCarController.UpdateWheels();
        }
	}
	/// <summary>
	/// Applies the same left-value and right-absolute-value rule as SwapWheelsFront, but always to
	/// the rear pair and, on six-wheel cars, the extra pair, whatever ChangeType holds.
	/// </summary>
	public void SwapWheelsRear(float value)
    {
		WheelsColliders[2].transform.localPosition = new Vector3(value, WheelsColliders[2].transform.localPosition.y, WheelsColliders[2].transform.localPosition.z);
		WheelsColliders[3].transform.localPosition = new Vector3(Mathf.Abs(value), WheelsColliders[3].transform.localPosition.y, WheelsColliders[3].transform.localPosition.z);
        if (Is6X6wheels == true)
        {
		    WheelsColliders[4].transform.localPosition = new Vector3(value, WheelsColliders[4].transform.localPosition.y, WheelsColliders[4].transform.localPosition.z);
		    WheelsColliders[5].transform.localPosition = new Vector3(Mathf.Abs(value), WheelsColliders[5].transform.localPosition.y, WheelsColliders[5].transform.localPosition.z);
        }
		rCCCarController.UpdateWheels();
	}
	/// <summary>
	/// Runs as a coroutine after Awake. After a 0.1 second wait, RimMaterials fills RimMesh first,
	/// and then DeserializWheels rebuilds the wheels from the save. Outside 1_gameUi, tested here
	/// with Application.loadedLevelName, a further 1 second wait comes before the LOD setup and
	/// before one RCCWheelCollider.values coroutine starts per collider.
	/// </summary>
	IEnumerator Start()
	{
		yield return new WaitForSeconds(0.1f);
		RimMaterials();		
		DeserializWheels();
        if (Application.loadedLevelName != "1_gameUi")
        {
            yield return new WaitForSeconds(1f);
            foreach (GameObject item in Wheels)
			{
                // A low-poly wheel goes under each wheel; Instantiate names the copy with
                // "(Clone)" added, which is the name looked up below.
                GameObject lowPoly = Instantiate(Resources.Load("RedyRim/low_poly_wheel"), Vector3.zero, Quaternion.identity) as GameObject;
                lowPoly.transform.parent = item.transform;
                lowPoly.transform.localPosition = new Vector3(0, 0, 0);
                lowPoly.transform.localRotation = new Quaternion(0, 0, 0, 0);
                item.AddComponent<LODGroup>();
                group = item.GetComponent<LODGroup>();
                // LOD 0 holds every renderer under "wheelsch" and LOD 1 the low-poly renderer. The
                // numbers are the screen-relative heights below which Unity leaves each level, so
                // under the second one the wheel is culled. group, meshx and meshxx are fields
                // reused on each pass, so afterwards they refer to the last wheel.
                LOD[] lods = new LOD[2];
                //------------
                meshx = item.transform.Find("wheelsch").gameObject.GetComponentsInChildren<Renderer>();
                lods[0] = new LOD(0.0066225166f, meshx);
                //------------
                meshxx = new Renderer[1];
                meshxx[0] = item.transform.Find("low_poly_wheel(Clone)").gameObject.GetComponent<Renderer>();
                lods[1] = new LOD(0.003322259f, meshxx);
                //------------
                group.SetLODs(lods);
                group.RecalculateBounds();
            }
            // These colliders come from the controller's allWheelColliders, not from
            // WheelsColliders, and WheelsType is the value DeserializWheels loaded above.
            foreach (WheelCollider wheelCollider in GetComponent<RCCCarControllerV2>().allWheelColliders)
            {
                StartCoroutine(wheelCollider.gameObject.GetComponent<RCCWheelCollider>().values(WheelsType));
            }
        }
	}
	/// <summary>
	/// Sets tyre width on the axles chosen by ChangeType, truncating value to an int (15.7 becomes
	/// 15). It then rebuilds those models and reapplies the tyre, disk and rim materials. Unlike
	/// RimsSize and TireSize, it leaves the collider radius unchanged.
	/// </summary>
	public void WheelsWidth(float value)
    {
        if (ChangeType == 0)
        {
            TireSizex[0].width = (int)value;
            TireSizex[1].width = (int)value;
            TireSizex[2].width = (int)value;
            TireSizex[3].width = (int)value;
            if (Is6X6wheels == true)
            {
                TireSizex[4].width = (int)value;
                TireSizex[5].width = (int)value;
            }
            TireSizex[0].CreateWheel();
            TireSizex[1].CreateWheel();
            TireSizex[2].CreateWheel();
            TireSizex[3].CreateWheel();
            if (Is6X6wheels == true)
            {
                TireSizex[4].CreateWheel();
                TireSizex[5].CreateWheel();
            }
            // With false, the texture indexes stay as they are; these calls act only when a cached
            // renderer list is empty or its first or fourth entry is null, and then reassign the
            // shared material.
            GetSlidUpdateForMat(false);
            GetDiskUpdateForMat(false);
            RimMaterials();
        }
        else if (ChangeType == 1)
        {
            TireSizex[0].width = (int)value;
            TireSizex[1].width = (int)value;
            TireSizex[0].CreateWheel();
            TireSizex[1].CreateWheel();
            GetSlidUpdateForMat(false);
            GetDiskUpdateForMat(false);
            RimMaterials();
        }
        else if (ChangeType == 2)
        {
            TireSizex[2].width = (int)value;
            TireSizex[3].width = (int)value;

            if (Is6X6wheels == true)
            {
                TireSizex[4].width = (int)value;
                TireSizex[5].width = (int)value;
            }
            TireSizex[2].CreateWheel();
            TireSizex[3].CreateWheel();
            if (Is6X6wheels == true)
            {
                TireSizex[4].CreateWheel();
                TireSizex[5].CreateWheel();
            }
            GetSlidUpdateForMat(false);
            GetDiskUpdateForMat(false);
            RimMaterials();
        }
    }
	/// <summary>
	/// Uses the same ChangeType selection as WheelsWidth, for rim size. Each collider radius is
	/// copied from radiusOfTire, read only after every rebuild in that branch has run. In
	/// ChangeType 0 all colliders, rear and extra included, take the front left value at index 0,
	/// and in ChangeType 2 they take the rear left value at index 2.
	/// </summary>
	public void RimsSize(float value)
    {
        if (ChangeType == 0)
        {
            TireSizex[0].rimsize = (int)value;
            TireSizex[1].rimsize = (int)value;
            TireSizex[2].rimsize = (int)value;
            TireSizex[3].rimsize = (int)value;

            if (Is6X6wheels == true)
            {
                TireSizex[4].rimsize = (int)value;
                TireSizex[5].rimsize = (int)value;
            }
            TireSizex[0].CreateWheel();
            TireSizex[1].CreateWheel();
            TireSizex[2].CreateWheel();
            TireSizex[3].CreateWheel();

            if (Is6X6wheels == true)
            {
                TireSizex[4].CreateWheel();
                TireSizex[5].CreateWheel();
            }
            WheelsColliders[0].GetComponent<WheelCollider>().radius = TireSizex[0].radiusOfTire;
            WheelsColliders[1].GetComponent<WheelCollider>().radius = TireSizex[0].radiusOfTire;
            WheelsColliders[2].GetComponent<WheelCollider>().radius = TireSizex[0].radiusOfTire;
            WheelsColliders[3].GetComponent<WheelCollider>().radius = TireSizex[0].radiusOfTire;
            if (Is6X6wheels == true)
            {
                WheelsColliders[4].GetComponent<WheelCollider>().radius = TireSizex[0].radiusOfTire;
                WheelsColliders[5].GetComponent<WheelCollider>().radius = TireSizex[0].radiusOfTire;
            }
            GetSlidUpdateForMat(false);
            GetDiskUpdateForMat(false);
            RimMaterials();
        }
        else if (ChangeType == 1)
        {
            TireSizex[0].rimsize = (int)value;
            TireSizex[1].rimsize = (int)value;
            
            TireSizex[0].CreateWheel();
            TireSizex[1].CreateWheel();
            
            WheelsColliders[0].GetComponent<WheelCollider>().radius = TireSizex[0].radiusOfTire;
            WheelsColliders[1].GetComponent<WheelCollider>().radius = TireSizex[0].radiusOfTire;         
            GetSlidUpdateForMat(false);
            GetDiskUpdateForMat(false);
            RimMaterials();
        }
        else if (ChangeType == 2)
        {
            TireSizex[2].rimsize = (int)value;
            TireSizex[3].rimsize = (int)value;

            if (Is6X6wheels == true)
            {
                TireSizex[4].rimsize = (int)value;
                TireSizex[5].rimsize = (int)value;
            }
            TireSizex[2].CreateWheel();
            TireSizex[3].CreateWheel();
            if (Is6X6wheels == true)
            {
                TireSizex[4].CreateWheel();
                TireSizex[5].CreateWheel();
            }
            WheelsColliders[2].GetComponent<WheelCollider>().radius = TireSizex[2].radiusOfTire;
            WheelsColliders[3].GetComponent<WheelCollider>().radius = TireSizex[2].radiusOfTire;
            if (Is6X6wheels == true)
            {
                WheelsColliders[4].GetComponent<WheelCollider>().radius = TireSizex[2].radiusOfTire;
                WheelsColliders[5].GetComponent<WheelCollider>().radius = TireSizex[2].radiusOfTire;
            }
            GetSlidUpdateForMat(false);
            GetDiskUpdateForMat(false);
            RimMaterials();
        }
    }
	/// <summary>
	/// Sets tyre profile with the same axle selection, rebuild, collider-radius copy and material
	/// refresh as RimsSize.
	/// </summary>
	public void TireSize(float value)
    {
        if (ChangeType == 0)
        {
            TireSizex[0].profile = (int)value;
            TireSizex[1].profile = (int)value;
            TireSizex[2].profile = (int)value;
            TireSizex[3].profile = (int)value;

            if (Is6X6wheels == true)
            {
                TireSizex[4].profile = (int)value;
                TireSizex[5].profile = (int)value;
            }
            TireSizex[0].CreateWheel();
            TireSizex[1].CreateWheel();
            TireSizex[2].CreateWheel();
            TireSizex[3].CreateWheel();
            if (Is6X6wheels == true)
            {
                TireSizex[4].CreateWheel();
                TireSizex[5].CreateWheel();
            }
            WheelsColliders[0].GetComponent<WheelCollider>().radius = TireSizex[0].radiusOfTire;
            WheelsColliders[1].GetComponent<WheelCollider>().radius = TireSizex[0].radiusOfTire;
            WheelsColliders[2].GetComponent<WheelCollider>().radius = TireSizex[0].radiusOfTire;
            WheelsColliders[3].GetComponent<WheelCollider>().radius = TireSizex[0].radiusOfTire;
            if (Is6X6wheels == true)
            {
                WheelsColliders[4].GetComponent<WheelCollider>().radius = TireSizex[0].radiusOfTire;
                WheelsColliders[5].GetComponent<WheelCollider>().radius = TireSizex[0].radiusOfTire;
            }
            GetSlidUpdateForMat(false);
            GetDiskUpdateForMat(false);
            RimMaterials();
        }
        else if (ChangeType == 1)
        {
            TireSizex[0].profile = (int)value;
            TireSizex[1].profile = (int)value;

            TireSizex[0].CreateWheel();
            TireSizex[1].CreateWheel();
            WheelsColliders[0].GetComponent<WheelCollider>().radius = TireSizex[0].radiusOfTire;
            WheelsColliders[1].GetComponent<WheelCollider>().radius = TireSizex[0].radiusOfTire;
            GetSlidUpdateForMat(false);
            GetDiskUpdateForMat(false);
            RimMaterials();
        }
        else if (ChangeType == 2)
        {
            TireSizex[2].profile = (int)value;
            TireSizex[3].profile = (int)value;
            if (Is6X6wheels == true)
            {
                TireSizex[4].profile = (int)value;
                TireSizex[5].profile = (int)value;
            }
            TireSizex[2].CreateWheel();
            TireSizex[3].CreateWheel();
            if (Is6X6wheels == true)
            {
                TireSizex[4].CreateWheel();
                TireSizex[5].CreateWheel();
            }
            WheelsColliders[2].GetComponent<WheelCollider>().radius = TireSizex[2].radiusOfTire;
            WheelsColliders[3].GetComponent<WheelCollider>().radius = TireSizex[2].radiusOfTire;
            if (Is6X6wheels == true)
            {
                WheelsColliders[4].GetComponent<WheelCollider>().radius = TireSizex[2].radiusOfTire;
                WheelsColliders[5].GetComponent<WheelCollider>().radius = TireSizex[2].radiusOfTire;
            }
            GetSlidUpdateForMat(false);
            GetDiskUpdateForMat(false);
            RimMaterials();
        }
    }
	/// <summary>
	/// Packs the current setup into one Wheelserialization and saves it under CarName plus
	/// "Wheels", for example "FJ_PoliceWheels". Each Vector2 holds the front value in x, read from
	/// index 0 (front left), and the rear value in y, read from index 2 (rear left);
	/// DeserializWheels rebuilds the right-side and extra wheels from these. Track is the left
	/// colliders' local x, the collider pair stores radiusOfTire, and the rim and glass colours are
	/// stored as hex strings.
	/// </summary>
	public void serializWheelsDeta()
    {
		DecalSaveLoad.Wheelserialization WheelserializData = new DecalSaveLoad.Wheelserialization();

		WheelserializData.SwapWheelsFrontRear  = new Vector2(WheelsColliders[0].transform.localPosition.x,WheelsColliders[2].transform.localPosition.x);
		WheelserializData.FrontRearWheelWidth  = new Vector2(TireSizex[0].width,TireSizex[2].width);
		WheelserializData.FrontRearrimsize  = new Vector2(TireSizex[0].rimsize,TireSizex[2].rimsize);
		WheelserializData.FrontRearprofile  = new Vector2(TireSizex[0].profile,TireSizex[2].profile);
		WheelserializData.FrontRearWheelCollider  = new Vector2(TireSizex[0].radiusOfTire, TireSizex[2].radiusOfTire);
		string PrefsDetaKey = GetComponent<ColorPickerTester>().CarName + "Wheels";
		// x is the front rim number and y the rear rim number kept by RimsManagers.
		WheelserializData.RimNunAndCamber = new Vector2(rimsManagers.rimNum, rimsManagers.RearrimNum);
		// The current indexes into TireTexture and DisksTexture.
		WheelserializData.WheelAndDiskTixture = new Vector2(TireTextuerCount, DiskTextureCount);
		WheelserializData.RimColor = ColorPickerTester.ColorToHex(RimMaterial.color);
		WheelserializData.GlassColor = ColorPickerTester.ColorToHex(WindowsColorInstance.color);
		WheelserializData.WheelsType = WheelsType;
		WheelserializData.WheelsSmokeColor = GetComponent<RCCCarControllerV2>().SmokeColorNumber;
		WheelserializData.WheelCamber = GetComponent<RCCCarControllerV2>().CamberValue;
        WheelserializData.CarInteriorNumber = CurrentInterior;
        Wheelsserialization.serializeWheels(PrefsDetaKey, WheelserializData);

	}
    /// <summary>
    /// Default wheel data written to PlayerPrefs when a car's saved entry is too short; it must be
    /// in the format DeserializeWheels reads.
    /// </summary>
    public string DwheelDeta;
    /// <summary>
    /// One DecalSaveData instance shared by the save and load methods here.
    /// </summary>
    DecalSaveLoad.DecalSaveData Wheelsserialization = new DecalSaveLoad.DecalSaveData();
	
    /// <summary>
    /// Loads the saved wheel data and applies it. A saved string under 10 characters is first
    /// replaced with DwheelDeta. In the Online scene, a car whose PhotonView is not owned locally
    /// reads the controller's WheelsDeta string instead, passed in place of the key with the second
    /// argument true. Nothing is applied when the result is null, but rimsManagers.ChangeType is
    /// reset to 0 at the end in either case.
    /// </summary>
    public void DeserializWheels()
    {
        DecalSaveLoad.Wheelserialization WheelserializData;
        string PrefsDetaKey = GetComponent<ColorPickerTester>().CarName + "Wheels";

        if (PlayerPrefs.GetString(GetComponent<ColorPickerTester>().CarName + "Wheels").Length < 10)
		{
			PlayerPrefs.SetString(GetComponent<ColorPickerTester>().CarName + "Wheels", DwheelDeta);
		}
		// This local load serves every scene other than Online; for a locally owned Online car it
		// is repeated below.
		WheelserializData = Wheelsserialization.DeserializeWheels(PrefsDetaKey, false);
		if (Application.loadedLevelName == "Online")
		{
			if (GetComponent<PhotonView>().isMine)
			{
				WheelserializData = Wheelsserialization.DeserializeWheels(PrefsDetaKey, false);
			}
			else
			{
				PrefsDetaKey =  GetComponent<RCCCarControllerV2>().WheelsDeta;
				WheelserializData = Wheelsserialization.DeserializeWheels(PrefsDetaKey, true);
			}
		}
		if (WheelserializData!=null)
		{
			// Track comes first. Left colliders take the saved x and right colliders its absolute
			// value, the extra pair follows the rear, and UpdateWheels runs before any tyre is
			// rebuilt.
			Vector2 SwapWheelsFrontRear = WheelserializData.SwapWheelsFrontRear;
			WheelsColliders[0].transform.localPosition = new Vector3(SwapWheelsFrontRear.x, WheelsColliders[0].transform.localPosition.y, WheelsColliders[0].transform.localPosition.z);
			WheelsColliders[1].transform.localPosition = new Vector3(Mathf.Abs(SwapWheelsFrontRear.x), WheelsColliders[1].transform.localPosition.y, WheelsColliders[1].transform.localPosition.z);
			WheelsColliders[2].transform.localPosition = new Vector3(SwapWheelsFrontRear.y, WheelsColliders[2].transform.localPosition.y, WheelsColliders[2].transform.localPosition.z);
			WheelsColliders[3].transform.localPosition = new Vector3(Mathf.Abs(SwapWheelsFrontRear.y), WheelsColliders[3].transform.localPosition.y, WheelsColliders[3].transform.localPosition.z);
            if (Is6X6wheels == true)
            {                
                WheelsColliders[4].transform.localPosition = new Vector3(SwapWheelsFrontRear.y, WheelsColliders[4].transform.localPosition.y, WheelsColliders[4].transform.localPosition.z);
                WheelsColliders[5].transform.localPosition = new Vector3(Mathf.Abs(SwapWheelsFrontRear.y), WheelsColliders[5].transform.localPosition.y, WheelsColliders[5].transform.localPosition.z);
            }
            rCCCarController.UpdateWheels();

			// Sizes are set on every TireSizeC here, but no model is rebuilt until both rim
			// updates have run; the extra wheels take the rear values.
			Vector2 FrontRearWheelWidth = WheelserializData.FrontRearWheelWidth;
			TireSizex[0].width = (int)FrontRearWheelWidth.x;
			TireSizex[1].width = (int)FrontRearWheelWidth.x;
			TireSizex[2].width = (int)FrontRearWheelWidth.y;
			TireSizex[3].width = (int)FrontRearWheelWidth.y;
            if (Is6X6wheels == true)
            {
                TireSizex[4].width = (int)FrontRearWheelWidth.y;
                TireSizex[5].width = (int)FrontRearWheelWidth.y;
            }


			Vector2 FrontRearrimsize = WheelserializData.FrontRearrimsize;
			TireSizex[0].rimsize = (int)FrontRearrimsize.x;
			TireSizex[1].rimsize = (int)FrontRearrimsize.x;
			TireSizex[2].rimsize = (int)FrontRearrimsize.y;
			TireSizex[3].rimsize = (int)FrontRearrimsize.y;
            if (Is6X6wheels == true)
            {
                TireSizex[4].rimsize = (int)FrontRearrimsize.y;
                TireSizex[5].rimsize = (int)FrontRearrimsize.y;
            }


			Vector2 FrontRearprofile = WheelserializData.FrontRearprofile;
			TireSizex[0].profile = (int)FrontRearprofile.x;
			TireSizex[1].profile = (int)FrontRearprofile.x;
			TireSizex[2].profile = (int)FrontRearprofile.y;
			TireSizex[3].profile = (int)FrontRearprofile.y;
            if (Is6X6wheels == true)
            {
                TireSizex[4].profile = (int)FrontRearprofile.y;
                TireSizex[5].profile = (int)FrontRearprofile.y;
            }


			// Every wheel gets offsideSlider -2 before the rebuild below.
			TireSizex[0].offsideSlider = -2;
			TireSizex[1].offsideSlider = -2;
			TireSizex[2].offsideSlider = -2;
			TireSizex[3].offsideSlider = -2;
            if (Is6X6wheels == true)
            {
                TireSizex[4].offsideSlider = -2;
                TireSizex[5].offsideSlider = -2;
            }

            // RimsManagers handles one axle per call: ChangeType 1 with rimNum for the front, then
            // ChangeType 2 with RearrimNum for the rear. Each number must be set before its
            // UpdateLoadedRims call.
            Vector2 RimNunAndCamber = WheelserializData.RimNunAndCamber;
			rimsManagers.rimNum =(int) RimNunAndCamber.x ;
			rimsManagers.ChangeType = 1;
			rimsManagers.UpdateLoadedRims();
			rimsManagers.RearrimNum = (int)RimNunAndCamber.y;
			rimsManagers.ChangeType = 2;
			rimsManagers.UpdateLoadedRims();

			Vector2 FrontRearWheelCollider = WheelserializData.FrontRearWheelCollider;
			TireSizex[0].CreateWheel();
			TireSizex[1].CreateWheel();
			TireSizex[2].CreateWheel();
			TireSizex[3].CreateWheel();
            if (Is6X6wheels == true)
            {
                TireSizex[4].CreateWheel();
                TireSizex[5].CreateWheel();
            }
            // The collider is 0.009 smaller than the saved tyre radius. For example, a saved 0.35
            // becomes 0.341.
            WheelsColliders[0].GetComponent<WheelCollider>().radius = FrontRearWheelCollider.x - 0.009f;
			WheelsColliders[1].GetComponent<WheelCollider>().radius = FrontRearWheelCollider.x - 0.009f;
			WheelsColliders[2].GetComponent<WheelCollider>().radius = FrontRearWheelCollider.y - 0.009f;
			WheelsColliders[3].GetComponent<WheelCollider>().radius = FrontRearWheelCollider.y - 0.009f;
            if (Is6X6wheels == true)
            {
                WheelsColliders[4].GetComponent<WheelCollider>().radius = FrontRearWheelCollider.y - 0.009f;
                WheelsColliders[5].GetComponent<WheelCollider>().radius = FrontRearWheelCollider.y - 0.009f;
            }
            // The restored indexes reach the materials only if the calls below rebuild their
            // caches, because with false they do not reload a texture into an intact cache.
            Vector2 WheelAndDiskTixture = WheelserializData.WheelAndDiskTixture;
			TireTextuerCount = (int)WheelAndDiskTixture.x;
			DiskTextureCount = (int)WheelAndDiskTixture.y;
			GetSlidUpdateForMat(false);
			GetDiskUpdateForMat(false);
			RimMaterials();

			// The colours go onto the shared materials, so every rim changes at once. A null
			// GlassColor leaves the glass colour as it was.
			RimMaterial.color = ColorPickerTester.Hex2RGB(WheelserializData.RimColor);
			if (WheelserializData.GlassColor != null)
			{
				WindowsColorInstance.color = ColorPickerTester.Hex2RGB(WheelserializData.GlassColor);
			}
			GetComponent<RCCCarControllerV2>().SetSmokeColor(WheelserializData.WheelsSmokeColor);
			GetComponent<RCCCarControllerV2>().CamberWheelsValue(WheelserializData.WheelCamber);
			WheelsType = WheelserializData.WheelsType;
			// The menu's default wheel button is set to the loaded WheelsType only in 1_gameUi.
			if (SceneManager.GetActiveScene().name == "1_gameUi")
			{
				GetComponent<ColorPickerTester>().P2.SetDeffultWheelButton(WheelserializData.WheelsType);
            }
		}
		// Puts RimsManagers back to acting on both axles after the per-axle loads above.
		rimsManagers.ChangeType = 0;
	}

	//Rims 
	public Renderer[] meshx;
	/// <summary>
	/// meshx, meshxx and group are scratch values for Start's LOD loop and end up holding the last
	/// wheel's data.
	/// </summary>
	public Renderer[] meshxx;
	public LODGroup group;
    /// <summary>
    /// Chooses the axles the slider methods change: 0 all, 1 the front pair, 2 the rear pair plus
    /// the extra pair on six-wheel cars. Awake starts it at 0; DeserializWheels changes
    /// RimsManagers' own ChangeType, not this one.
    /// </summary>
    [HideInInspector]
    public int ChangeType;

	Material TireMaterial;
	Material DiskMaterial;

	/// <summary>
	/// Texture paths filled in Awake; TireTextuerCount and DiskTextureCount index into them and are
	/// saved with the wheel data.
	/// </summary>
	string[] TireTexture;
	string[] DisksTexture;
	int TireTextuerCount;
	int DiskTextureCount;
	/// <summary>
	/// Keeps one shared tyre material on every tyre model. When the cache is empty or its first or
	/// fourth entry is null, it loads the texture at the current index, assigns TireMaterial to
	/// each model1 renderer and caches those renderers again. With true it then steps to the next
	/// texture, wrapping from index 9 of the ten back to 0, and since the material is shared, all
	/// tyres change together.
	/// </summary>
	public void GetSlidUpdateForMat(bool iSnextOrLoad)
    {
	
		if (SlidTire.Count == 0 || SlidTire[0] ==null ||SlidTire[3]==null)
		{
			SlidTire.Clear();
			TireMaterial.mainTexture =  Resources.Load(TireTexture[TireTextuerCount]) as Texture2D;
			foreach (TireSizeC tire in TireSizex)
			{
				tire.model1.GetComponent<MeshRenderer>().material = TireMaterial;
				SlidTire.Add(tire.model1.GetComponent<MeshRenderer>());
			}
		}
		if (iSnextOrLoad == true)
        {
			TireTextuerCount = TireTextuerCount < TireTexture.Length - 1 ? TireTextuerCount + 1 : 0;
			TireMaterial.mainTexture =  Resources.Load(TireTexture[TireTextuerCount]) as Texture2D;

		}
	}
	/// <summary>
	/// Follows the same pattern for brake disks, using each rim's child named "Disk" and the eight
	/// disk textures, so index 7 wraps to 0. With true, the new index is also printed.
	/// </summary>
	public void GetDiskUpdateForMat(bool iSnextOrLoad)
    {

		if (Disks.Count == 0 ||Disks[0] == null ||Disks[3]==null)
		{
			Disks.Clear();
			DiskMaterial.mainTexture =  Resources.Load(DisksTexture[DiskTextureCount]) as Texture2D;
			foreach (TireSizeC tire in TireSizex)
			{
				tire.rim.transform.Find("Disk").GetComponent<MeshRenderer>().material = DiskMaterial;
				Disks.Add(tire.rim.transform.Find("Disk").GetComponent<MeshRenderer>());
			}
		}
		if (iSnextOrLoad == true)
		{
			DiskTextureCount = DiskTextureCount < DisksTexture.Length - 1 ? DiskTextureCount + 1 : 0;
			DiskMaterial.mainTexture =  Resources.Load(DisksTexture[DiskTextureCount]) as Texture2D;
			print(DiskTextureCount);
		}
	}
	////------Wheel----------
    [HideInInspector]
    public Material RimMaterial;
    /// <summary>
    /// Read in Awake and in every setter. When it is set, the wheel lists hold six entries, and the
    /// controller must expose two extra rear colliders and transforms.
    /// </summary>
    public bool Is6X6wheels;
	/// <summary>
	/// Hands the shared rim material to ColorPickerTester on every call. It assigns that material
	/// to every rim renderer only when the RimMesh cache is empty or its first or fourth entry is
	/// null; otherwise the renderers are left as they are.
	/// </summary>
	public void RimMaterials()
    {
       
		GetComponent<ColorPickerTester>().MyRimColore = RimMaterial;
		if (RimMesh.Count == 0  || RimMesh[0]==null ||RimMesh[3]==null)
		{
			RimMesh.Clear();
			foreach (TireSizeC tire in TireSizex)
			{
				tire.rim.GetComponent<MeshRenderer>().material = RimMaterial;
				RimMesh.Add(tire.rim.GetComponent<MeshRenderer>());
			}
		}


	}
	////------/Wheel--------


}
