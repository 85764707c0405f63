/*
 * Applies and saves one car's customization: body paint and gloss, rim colour, window text and
 * headlight colours, decal bumpers, suspension and gear mode. Awake clears the car texts, caches
 * the menu pickers (only in the "1_gameUi" scene) and finds the headlight parts through the car
 * controller. Start is a coroutine: it sets up the body material, gives it to the bumper meshes,
 * hooks up the picker listeners, then loads saved data and applies it to the car and the menu
 * widgets. The text and light pickers only store a colour and raise a flag, and Update calls
 * LightApplay each frame to push those colours onto the texts and lights. SaveCarColor and
 * SaveText write the current state back, and text saves store colours as hex strings through
 * ColorToHex and Hex2RGB.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections;
using System.Globalization;
using System.Collections.Generic;



public class ColorPickerTester : MonoBehaviour {

	public GameObject CarWindwosBody;


	/// <summary>
	/// Copied from the saved data into LinkWheels.IsBalon and written back unchanged by
	/// SaveCarColor.
	/// </summary>
	public float IsBalon;


	/// <summary>
	/// Key for the colour save; the text save uses CarName + "Text". Remote cars in the Online
	/// scene swap it for the controller's CarDeta before loading.
	/// </summary>
	public string CarName;

	public HSVPicker picker;
	public HSVPicker Rimpicker; 
	/// <summary>
	/// These three pickers are only assigned in Awake in the "1_gameUi" scene, so every use of them
	/// sits behind the same scene check.
	/// </summary>
	HSVPicker TextWindowsPicker; 
	HSVPicker LightColor; 
	HSVPicker GlassColorP; 


	/// <summary>
	/// Filled only on the non-Online load path; in "1_gameUi" the body picker then starts from it.
	/// </summary>
	Color CarColorSaved; 
	Color RimColorSaved;
	public Material MyRimColore;
	public Material RearLightMat;
	[HideInInspector]
	public Material CarColor;
	Material CarColorInstance;
	Material LightColorInstance;
	[HideInInspector]
	public MainMenuScript P1;
	[HideInInspector]
	public MainMenuScript P2;
	public GameObject CarBody;
	public GameObject LeftFlasher;
	public GameObject RightFlasher;
	public GameObject[] CarInterior;
	public GameObject CarBodyMehs;


	public Light HeadLigrt;
	/// <summary>
	/// Renderers of headLights entries 1 to 4; entry 0 gives the Light, so Awake needs at least
	/// five entries.
	/// </summary>
	MeshRenderer HeadLigrt1;
	MeshRenderer HeadLigrt2;
	MeshRenderer HeadLigrt3;
	MeshRenderer HeadLigrt4;

	Text FrontTextColore;
	Text RearTextColore;

	SaveMyGameData.ColorSaveData CarSave = new SaveMyGameData.ColorSaveData();
	bool Gear;
	Texture LightTexture;

	Material WindowsColorInstance;
	[HideInInspector]
	public HSVPicker decalPicker;

	/// <summary>
	/// Set by the picker listeners and never cleared here, so once raised, LightApplay reapplies
	/// the stored colour every frame.
	/// </summary>
	public bool PaintLight;
	public bool PaintWindows;
	Color LightColors;
	Color WindwosColor;
	RCCCarControllerV2 RCCCarController;
	[HideInInspector]
	public float GearIs;
	/// <summary>
	/// Hides the body, the decal object and the wheel transforms when true, and shows them again
	/// when false; interior objects are toggled separately by EnableInteriorForFX.
	/// </summary>
	public void EnableInterior(bool enabledInt){
		if (enabledInt) {
			CarBody.SetActive (false);
			//DecalSystem
			GetComponent<DecalCarManager> ().DecalRunTime.gameObject.SetActive (false);
		
			transform.Find ("Wheel Transforms").gameObject.SetActive (false);
		} else {
			//DecalSystem
			GetComponent<DecalCarManager> ().DecalRunTime.gameObject.SetActive (true);
			CarBody.SetActive (true);
			transform.Find ("Wheel Transforms").gameObject.SetActive (true);
		}
	}
	public void EnableInteriorForFX(bool enabledInt){
		if (enabledInt) {
			foreach (GameObject Interiors in CarInterior) {
				Interiors.SetActive (true);
			}
		
		} else {
			foreach (GameObject Interiors in CarInterior) {
				Interiors.SetActive (false);
			}
		}
	}
	/// <summary>
	/// Blanks both texts first so nothing shows before LoadSavedTexting fills them.
	/// </summary>
	void Awake(){
		var T = GetComponent<CarTexts> ();
		T.FrontText.text = string.Empty;
		T.RearText.text = string.Empty;

		// In the menu scene the pickers and sliders come from the MainMenuScript on the object
		// tagged MainCamera, which is kept in P2.
		if (Application.loadedLevelName == "1_gameUi") {
		P2 = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<MainMenuScript>();
			decalPicker = P2.decalPicker;
			Rimpicker = P2.RimsPaker.GetComponent<HSVPicker> ();
			picker = P2.CarColorPaker.GetComponent<HSVPicker> ();

			TextWindowsPicker = P2.TextWindowsPicker.GetComponent<HSVPicker> ();
			LightColor = P2.LightColor.GetComponent<HSVPicker> ();
			GlassColorP = P2.GlassColorP.GetComponent<HSVPicker> ();

		}

		RCCCarController = this.gameObject.GetComponent<RCCCarControllerV2>();
		FrontTextColore = GetComponent<CarTexts>().FrontText;
		RearTextColore = GetComponent<CarTexts>().RearText;
		// Entry 0 carries the Light and entries 1 to 4 carry mesh renderers.
		HeadLigrt = RCCCarController.headLights [0].GetComponent<Light> ();
		HeadLigrt1 = RCCCarController.headLights [1].GetComponent<MeshRenderer> ();
		HeadLigrt2 = RCCCarController.headLights [2].GetComponent<MeshRenderer> ();
		HeadLigrt3 = RCCCarController.headLights [3].GetComponent<MeshRenderer> ();
		HeadLigrt4 = RCCCarController.headLights [4].GetComponent<MeshRenderer> ();
		// Kept so LoadSavedTexting can put the same texture on the new headlight material.
		LightTexture = HeadLigrt4.material.mainTexture;

	}


	/// <summary>
	/// Does nothing until a picker listener has raised PaintLight or PaintWindows.
	/// </summary>
	public void LightApplay(){
		
		if (PaintLight) {
		
			
		HeadLigrt.color = LightColors;
		HeadLigrt1.material.color = LightColors;
		HeadLigrt2.material.color = LightColors;
		HeadLigrt3.material.color = LightColors;
		HeadLigrt4.material.color = LightColors;

		}

		if (PaintWindows) {
		
			FrontTextColore.color = WindwosColor;
			RearTextColore.color = WindwosColor;
			
		}	
	}

	void Update () {
		LightApplay ();
		
	}

	/// <summary>
	/// Runs as a coroutine so that remote Online cars can wait two seconds before reading CarDeta
	/// from the controller.
	/// </summary>
	IEnumerator Start () {
		// Renderer.material yields this renderer's own material instance, so colour changes below
		// affect only this car.
		CarColor = CarBodyMehs.GetComponent<MeshRenderer>().material;
		CarColorInstance = CarBodyMehs.GetComponent<MeshRenderer>().material;
		CarBodyMehs.GetComponent<MeshRenderer>().material = CarColorInstance;

		// When a front bumper exists, the slot named by each bumper's MaterialNumberHelper is
		// replaced with the body instance so the bumpers take the body colour; RT must then be set
		// too.
		if (GetComponent<DecalCarManager> ().FT != null) {
		
		 int materialNumberF = GetComponent<DecalCarManager> ().FT.GetComponent<MaterialNumberHelper> ().MaterialNumber;
		int materialNumberR = GetComponent<DecalCarManager> ().RT.GetComponent<MaterialNumberHelper> ().MaterialNumber;
		Material[] myMaterialsF = GetComponent<DecalCarManager>().FT.GetComponent<MeshRenderer>().materials;
			Material[] myMaterialsR = GetComponent<DecalCarManager>().RT.GetComponent<MeshRenderer>().materials;
		// The materials arrays are copies, so the edited arrays must be assigned back to the
		// renderers, which the two lines below do.
		myMaterialsF [materialNumberF] = CarColorInstance;
		myMaterialsR [materialNumberR] = CarColorInstance;

			GetComponent<DecalCarManager> ().FT.GetComponent<MeshRenderer>().materials = myMaterialsF;
			GetComponent<DecalCarManager> ().RT.GetComponent<MeshRenderer>().materials = myMaterialsR;
		}

		WindowsColorInstance = this.gameObject.GetComponent<CarTexts>().WindowsColorInstance;
		MyRimColore = this.GetComponent <CarTexts>().RimMaterial;

		// Cars without IsMinex lose the character controller and their interior objects, then
		// assets left unused are unloaded.
		if (!RCCCarController.IsMinex) {
			Destroy (GetComponent<RCCCharacterController> ());
			foreach (GameObject Interiors in CarInterior) {
				Destroy (Interiors);
			}
			Resources.UnloadUnusedAssets ();
		}
		// The rim and body pickers take gloss from sliderR and apply colour at once; the text and
		// light pickers only store it for LightApplay.
		if (Application.loadedLevelName == "1_gameUi") {
		Rimpicker.onValueChanged.AddListener(color => {
				this.MyRimColore.SetFloat("_Glossiness", Rimpicker.sliderR.value);
				this.MyRimColore.color = color;
		});
		picker.onValueChanged.AddListener(color => {
				this.CarColorInstance.SetFloat("_Glossiness", picker.sliderR.value);
			this.CarColorInstance.color = color ;
		});

		TextWindowsPicker.onValueChanged.AddListener(color => {
			PaintWindows = true;
			WindwosColor = color;
			
		});

		GlassColorP.onValueChanged.AddListener(color => {
			this.WindowsColorInstance.color = color;
					print(color);

		});
		LightColor.onValueChanged.AddListener(color => {
				
			PaintLight = true;
			LightColors = color;

		});
		}


			// Stays null when nothing is saved, which selects the defaults branch below.
			SaveMyGameData.MySaveColor Ccolor ;
	
		// The local Online car loads its own save with false; a remote car waits, takes CarDeta as
		// its name and loads with true.
		if (Application.loadedLevelName == "Online") {
				if(GetComponent<PhotonView>().isMine){
					Ccolor = CarSave.LoadsavedColore (CarName , false);

				}else{
				yield return new WaitForSeconds (2);
					CarName = GetComponent<RCCCarControllerV2> ().CarDeta;
					Ccolor = CarSave.LoadsavedColore(CarName , true );
					
				}
		


		} else {
			Ccolor = CarSave.LoadsavedColore (CarName, false);
		}

		if (Ccolor != null) {

			if (Application.loadedLevelName == "Online") {
				GetComponent<DecalCarManager> ().LoadFrontBump (Ccolor.frontBump);
				GetComponent<DecalCarManager> ().LoadRearBump (Ccolor.rearBump);
				GetComponent<DecalCarManager> ().FrontBumper = Ccolor.frontBump;
				GetComponent<DecalCarManager> ().RearBumper = Ccolor.rearBump;
				// The Online path sets the body colour directly and leaves CarColorSaved and the
				// rim colour untouched.
				CarColorInstance.color = new Color (Ccolor.CarColor_R, Ccolor.CarColor_G, Ccolor.CarColor_B);
				LoadSavedTexting ();
			} else {
				CarColorSaved.r = Ccolor.CarColor_R;
				CarColorSaved.g = Ccolor.CarColor_G;
				CarColorSaved.b = Ccolor.CarColor_B;
			
				CarColorInstance.color = CarColorSaved;
				print ("Ccolor.frontBump Ccolor.frontBump"+ Ccolor.frontBump);
				GetComponent<DecalCarManager> ().LoadFrontBump (Ccolor.frontBump);
				GetComponent<DecalCarManager> ().LoadRearBump (Ccolor.rearBump);
				GetComponent<DecalCarManager> ().FrontBumper = Ccolor.frontBump;
				GetComponent<DecalCarManager> ().RearBumper = Ccolor.rearBump;
				LoadSavedTexting ();
			}

			if (Application.loadedLevelName == "1_gameUi") {
				picker.currentColor = CarColorSaved;
			}
			IsBalon = Ccolor.IsBalon;
			// The rim index goes through PlayerPrefs "CarRim", and SaveCarColor reads it back from
			// there.
			PlayerPrefs.SetFloat ("CarRim", Ccolor.CarRimx);
			if (GetComponent<RCCCarControllerV2>().IsMinex) {
				LinkWheels.RimNumber = Ccolor.CarRimx;
			}
			LinkWheels.IsBalon = Ccolor.IsBalon;
			CarColorInstance.SetFloat("_Glossiness", Ccolor.Glossiness);
			if (Application.loadedLevelName == "1_gameUi") {
				picker.sliderR.value = Ccolor.Glossiness;
			}

			if (Application.loadedLevelName != "Online") {
				RimColorSaved.r = Ccolor.RimColor_R;
				RimColorSaved.g = Ccolor.RimColor_G;
				RimColorSaved.b = Ccolor.RimColor_B;
				
				MyRimColore.SetFloat("_Glossiness", Ccolor.RimGlossiness) ;
				MyRimColore.color = RimColorSaved;
			}

			if (Application.loadedLevelName == "1_gameUi") {
			P2.DriftSlider.value = Ccolor.Drifting;
			}
		// If either stored distance is 0, all four wheels get 0.25; for example FontSus 0.3 with
		// RearSus 0 gives 0.25 everywhere.
		if (Ccolor.FontSus == 0 || Ccolor.RearSus == 0) {

					RCCCarController.FrontLeftWheelCollider.suspensionDistance = 0.25f;
					RCCCarController.FrontRightWheelCollider.suspensionDistance = 0.25f;
					RCCCarController.RearLeftWheelCollider.suspensionDistance = 0.25f;
					RCCCarController.RearRightWheelCollider.suspensionDistance = 0.25f;

			} else {
					RCCCarController.FrontLeftWheelCollider.suspensionDistance = Ccolor.FontSus;
					RCCCarController.FrontRightWheelCollider.suspensionDistance = Ccolor.FontSus;
					RCCCarController.RearLeftWheelCollider.suspensionDistance = Ccolor.RearSus;
					RCCCarController.RearRightWheelCollider.suspensionDistance = Ccolor.RearSus;
			
			
			}

			if (Application.loadedLevelName == "1_gameUi") {
				// The sliders show the raw saved values even when the wheels fell back to 0.25.
				P2.FrontSus.value = Ccolor.FontSus;
				P2.RearSus.value = Ccolor.RearSus;
			}

			if (Application.loadedLevelName == "1_gameUi") {
				// GearIs 1 means manual gears (automaticGear false); any other value means
				// automatic.
				if (Ccolor.GearIs == 1) {
					P2.GearToggle.isOn = true;
				} else {
					P2.GearToggle.isOn = false;
				}

			} else if (Application.loadedLevelName == "Online") {
				if(GetComponent<PhotonView>().isMine){
					GearIs = Ccolor.GearIs;
					if (Ccolor.GearIs == 1) {

						GetComponent<RCCCarControllerV2>().automaticGear = false;
					} else {

						GetComponent<RCCCarControllerV2>().automaticGear = true;
					}
				}else{
					// Remote cars keep their gear setting but get no dashboard.
					GetComponent<RCCCarControllerV2>().dashBoard = false;
				}

			} else {
				GearIs = Ccolor.GearIs;
				if (Ccolor.GearIs == 1) {

					GetComponent<RCCCarControllerV2>().automaticGear = false;
				} else {

					GetComponent<RCCCarControllerV2>().automaticGear = true;
				}
			}

			print ("ColorIsLoaded");

		} else {
			// Without a save, defaults are applied only in the menu scene.
			print ("NoColor");
			if (Application.loadedLevelName == "1_gameUi") {
				P2.FrontSus.value = 0.25f;
				P2.RearSus.value = 0.25f;
				MyRimColore.color = Color.white;
				PlayerPrefs.SetFloat ("CarRim" , 0);
			}			
		}

	}

	/// <summary>
	/// Reads P2, picker and Rimpicker, which are only set in "1_gameUi". A ticked gear toggle is
	/// stored as 1.
	/// </summary>
	public void SaveCarColor(){
		if (RCCCarController == null) {
			RCCCarController = this.GetComponent<RCCCarControllerV2> ();
		}
		Gear = P2.GearToggle.isOn;

		if (Gear) {
			GearIs = 1;
		} else {
			GearIs = 0;
		}

		// SAVE SO SUSS
		float FSus =  RCCCarController.FrontLeftWheelCollider.suspensionDistance ;
		float RSus =  RCCCarController.RearLeftWheelCollider.suspensionDistance ;

		// Uses the same 0.25 fallback as loading, reading only the left wheels.
		if (FSus == 0 || RSus == 0) {
			FSus = 0.25f;
			RSus = 0.25f;
		} 
		print (PlayerPrefs.GetFloat ("CarRim") + "     myrimnumber");
		// The drift value comes from PlayerPrefs "DriftSlider", defaulting to 0.5.
		CarSave.saveColore (CarName, CarColorInstance.color, PlayerPrefs.GetFloat ("CarRim") , PlayerPrefs.GetFloat ("DriftSlider" , 0.5f) , picker.sliderR.value, MyRimColore.color, Rimpicker.sliderR.value  , FSus, RSus, GearIs, IsBalon, GetComponent<DecalCarManager>().FrontBumper ,GetComponent<DecalCarManager>().RearBumper);

		print ("ColorIsSaved");
	}
	/// <summary>
	/// Stores the plate and window strings, with the window text colour taken from the rear text
	/// and the light colour from headLights[0], both as hex.
	/// </summary>
	public void SaveText(){
		var T = GetComponent<CarTexts> ();

		SaveMyGameData.SaveTexting MyTexts = new SaveMyGameData.SaveTexting(); 


		MyTexts.rearCarCharAR = T.rearCarCharAR.text ;
		MyTexts.rearCarCharEN = T.rearCarCharEN.text ;
		MyTexts.rearCarNumberAR = T.rearCarNumberAR.text;
		MyTexts.rearCarNumberEN = T.rearCarNumberEN.text;
		MyTexts.FrontText = T.FrontText.text;
		MyTexts.RearText = T.RearText.text;

		MyTexts.STextWindowsColor =  ColorToHex(RearTextColore.color) ;
		MyTexts.LightColor = ColorToHex (RCCCarController.headLights[0].GetComponent<Light>().color);

		CarSave.CarSaveText (CarName + "Text" ,MyTexts);
	}

	/// <summary>
	/// The front plate fields are copied from the saved rear values, so both plates always match.
	/// </summary>
	public void LoadSavedTexting(){
		SaveMyGameData.SaveTexting MyTexts;
		if (Application.loadedLevelName == "Online") {
			if(GetComponent<PhotonView>().isMine){
				MyTexts = CarSave.LoadCarText (CarName + "Text", false);

			}else{
				MyTexts = CarSave.LoadCarText(GetComponent<RCCCarControllerV2>().CarTextDeta , true );
			}

		

		} else {
			MyTexts = CarSave.LoadCarText (CarName + "Text", false );
		}
		var CarT = GetComponent<CarTexts> ();

		if (MyTexts != null) {
			CarT.rearCarNumberAR.text = MyTexts.rearCarNumberAR;
			CarT.rearCarNumberEN.text = MyTexts.rearCarNumberEN;
			CarT.rearCarCharAR.text = MyTexts.rearCarCharAR;
			CarT.rearCarCharEN.text = MyTexts.rearCarCharEN;

			CarT.FrontCarNumberAR.text = MyTexts.rearCarNumberAR;
			CarT.FrontCarNumberEN.text = MyTexts.rearCarNumberEN;
			CarT.FrontCarCharAR.text = MyTexts.rearCarCharAR;
			CarT.FrontCarCharEN.text = MyTexts.rearCarCharEN;
				
			CarT.FrontText.text = MyTexts.FrontText;
			CarT.RearText.text = MyTexts.RearText;
			CarT.RearText.color = Hex2RGB (MyTexts.STextWindowsColor);

			CarT.FrontText.color = Hex2RGB (MyTexts.STextWindowsColor);

		RCCCarController.headLights[0].GetComponent<Light>().color =  Hex2RGB(MyTexts.LightColor) ;
		// One new material, found by shader name, is shared by the four headlight renderers and
		// keeps the texture captured in Awake.
		LightColorInstance = new Material(Shader.Find("Mobile/Particles/AdditiveXMX"));
		LightColorInstance.color =  Hex2RGB(MyTexts.LightColor) ;
		LightColorInstance.mainTexture = LightTexture;
		HeadLigrt1.material = LightColorInstance;
		HeadLigrt2.material = LightColorInstance;
		HeadLigrt3.material = LightColorInstance;
		HeadLigrt4.material = LightColorInstance;
		}

	}


	/// <summary>
	/// Scales each channel to 0–255 and rounds, dropping alpha; for example (1, 0.5, 0) gives 255,
	/// 128, 0, which is "#FF8000".
	/// </summary>
	public static string ColorToHex(Color color)
	{
		int r = Mathf.RoundToInt(color.r * 255f);
		int g = Mathf.RoundToInt(color.g * 255f);
		int b = Mathf.RoundToInt(color.b * 255f);
		return string.Format("#{0:X2}{1:X2}{2:X2}", r, g, b);
	}

	/// <summary>
	/// Strips '#' and accepts six or three hex digits, where three digits double each one ("F80"
	/// gives FF, 88, 00); any other length yields black. Alpha is always 255.
	/// </summary>
	public static Color Hex2RGB(string hexColor)
	{
		if (hexColor.IndexOf('#') != -1)
		{
			hexColor = hexColor.Replace("#", string.Empty);
		}
		int r = 0;
		int g = 0;
		int b = 0;
		if (hexColor.Length == 6)
		{
			r = int.Parse(hexColor.Substring(0, 2), NumberStyles.AllowHexSpecifier);
			g = int.Parse(hexColor.Substring(2, 2), NumberStyles.AllowHexSpecifier);
			b = int.Parse(hexColor.Substring(4, 2), NumberStyles.AllowHexSpecifier);
		}
		else if (hexColor.Length == 3)
		{
			r = int.Parse(hexColor[0].ToString() + hexColor[0].ToString(), NumberStyles.AllowHexSpecifier);
			g = int.Parse(hexColor[1].ToString() + hexColor[1].ToString(), NumberStyles.AllowHexSpecifier);
			b = int.Parse(hexColor[2].ToString() + hexColor[2].ToString(), NumberStyles.AllowHexSpecifier);
		}
		Color32 color = new Color32((byte)r, (byte)g, (byte)b, 255);
		return color;
	}

}
