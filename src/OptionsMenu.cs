/*
 * Runs the in-game settings panel. It saves each choice in PlayerPrefs: language, control scheme,
 * music and effects volume, quality, shadows, vibration and a message flag. It then applies the
 * choice to audio mixers, UI objects and a car controller. The scene name picks the target: in
 * "Online" it is the networked player's car, in other scenes except "1_gameUi" it is the local
 * car, and in "1_gameUi" only the UI and saved values change. Awake clears old state, and Start
 * replays the saved values when the scene loads. Pausing works by setting Time.timeScale.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine.Audio;
public class OptionsMenu : MonoBehaviour {
	/// <summary>
	/// When ticked, Start deletes every PlayerPrefs key whenever the "1_gameUi" scene starts.
	/// </summary>
	public bool Deletepre;
	public GameObject Englesh;
	public GameObject Arabic;
	/// <summary>
	/// The four control-scheme panels. After WaitCar handles a value from 1 to 4, exactly one of
	/// them is active, and JoysticCharacterEnable reads joycont's state.
	/// </summary>
	public GameObject Arrw, Accelaro, Steering,joycont;

	/// <summary>
	/// InfoMenu and options are the panels used when "Lang" is not 1. The EN pair below is used
	/// when it is 1.
	/// </summary>
	public GameObject InfoMenu;
	public GameObject options;
	public GameObject InfoMenuEN;
	public GameObject optionsEN;
	public Toggle ViverateT;
	public Slider musicS;
	public Slider soundS;
	AudioSource Music;
	public AudioMixer Musicx;
	public AudioMixer SoundFx;
	public GameObject[] GameButtons;
	public NetWearkManegar netWearkManegar;
	public RCCCarChange rCCCarChange;
    /// <summary>
    /// Only the first WaitCar run waits before applying controls. Later runs apply at once.
    /// </summary>
    private bool iSFirstPlay = true;
	public Text LangText;
	public GameObject CharacterCamera;
	public RCCMobileButtons rCCMobileButtons;
	/// <summary>
	/// Tracks which of the two speeds SlowMotion last set.
	/// </summary>
	bool isSlow;
	/// <summary>
	/// Hidden while the options panel is open and shown again when it closes.
	/// </summary>
	public GameObject[] DesebeldObjects;
	public UniStormMobileWeatherSystem_C CloudSeysem;
	public Toggle ShadowEnabeler;
	public GameObject ShadowEnabelerLaybel;
	/// <summary>
	/// The slider value goes to the mixer's "Musicvolume" parameter unchanged, so the slider range
	/// has to match that parameter. Start uses -20 when nothing is saved.
	/// </summary>
	public void ChangedSoundSlider(float value)
	{
		PlayerPrefs.SetFloat("Musicvolume", value);
		Musicx.SetFloat("Musicvolume", value);
	}
	public GameObject CharJoyLeft, CharJoyRight;
	/// <summary>
	/// Flips "Lang" between 0 and 1, and any non-zero value becomes 0. It then reloads the active
	/// scene so every language-dependent object starts again with the new value. The int overload
	/// below only swaps objects and does not reload.
	/// </summary>
	public void ChangeLang()
	{
		int lang = PlayerPrefs.GetInt ("Lang");
		if (lang == 0) {
			PlayerPrefs.SetInt ("Lang",1);
		} else{
			PlayerPrefs.SetInt ("Lang",0);
		}
		SceneManager.LoadScene (SceneManager.GetActiveScene ().name);
	}
	public void GameButtonsHD(bool hud)
	{
		foreach (GameObject Buttons in GameButtons) {
			Buttons.SetActive (hud);
		}
	}
	/// <summary>
	/// Alternates between 0.3 and 1 on each call.
	/// </summary>
	public void SlowMotion()
	{
		if (isSlow == false) {
			Time.timeScale = 0.3f;
			isSlow = true;
		} else{
			Time.timeScale = 1;
			isSlow = false;
		}
	}

	/// <summary>
	/// INf 1 shows the info panel and hides options, and 2 does the reverse. Any other value
	/// changes nothing. "Lang" 1 selects the EN pair.
	/// </summary>
	public void Info( int INf)
	{
		int lang = PlayerPrefs.GetInt ("Lang");
		if (lang == 1) {
			if (INf == 1) {
				InfoMenuEN.SetActive (true);
				optionsEN.SetActive (false);
			} else if (INf == 2) {
				InfoMenuEN.SetActive (false);
				optionsEN.SetActive (true);
			}
		}else{
			if (INf == 1) {
				InfoMenu.SetActive (true);
				options.SetActive (false);
			} else if (INf == 2) {
				InfoMenu.SetActive (false);
				options.SetActive (true);
			}
		}
	}

	/// <summary>
	/// Action 1 opens the panel and hides DesebeldObjects. It freezes time except in the "Online"
	/// scene, where play keeps running. Action 0 closes the panel and restores normal speed. Other
	/// values do nothing.
	/// </summary>
	public void OpenOptionMenu(int Action)
	{
		if (Action == 1) {
			options.SetActive (true);

            foreach (GameObject DesebeldObject in DesebeldObjects)
            {
                DesebeldObject.SetActive(false);
            }

			if (Application.loadedLevelName != "Online") {
				Time.timeScale = 0;
			}
		} else if (Action == 0)
		{
			StartCoroutine (CloseOptionMenu ());
			foreach (GameObject DesebeldObject in DesebeldObjects)
			{
				DesebeldObject.SetActive(true);
			}
			Time.timeScale = 1;

		}
	}
	/// <summary>
	/// Waits a moment, then hides the panel and fires the "End" trigger on its Animator.
	/// </summary>
	IEnumerator CloseOptionMenu()
	{
		yield return new WaitForSeconds (0.01f);
		options.SetActive (false);
		options.GetComponent<Animator> ().SetTrigger ("End");
	}
	/// <summary>
	/// Passes the choice to the weather system and saves it as 1 or 0 so that Start can restore it.
	/// </summary>
	public void EnableShadow(bool val)
	{
		CloudSeysem.shadowsDuringDay = val;
		if (val) {
			PlayerPrefs.SetInt ("shadowsLightning", 1);
		} else
			PlayerPrefs.SetInt ("shadowsLightning", 0);
		Debug.Log (val);
	}
	/// <summary>
	/// The same key, "SounFxvolume", serves as both the saved preference and the mixer parameter.
	/// Start uses -40 when nothing is saved.
	/// </summary>
	public void ChangedSoundFXSlider(float value)
	{
		PlayerPrefs.SetFloat("SounFxvolume", value);
		SoundFx.SetFloat("SounFxvolume", value);
	}

	/// <summary>
	/// Swaps the visible Arabic and English objects and saves "Lang" with no reload. Values other
	/// than 0 and 1 change nothing.
	/// </summary>
	public void ChangeLang(int lan)
	{
		if (lan == 1) {
			
			Arabic.SetActive (false);
			Englesh.SetActive (true);
			PlayerPrefs.SetInt ("Lang", 1);
			lan = 0;
		} else if (lan == 0) {
			Arabic.SetActive (true);
			Englesh.SetActive (false);
			PlayerPrefs.SetInt ("Lang", 0);
			lan = 1;
		}
	}

    public void ChangeControls(int con)
    {
        StartCoroutine(WaitCar(con));

    }

    /// <summary>
    /// con 1 steers with the accelerometer, 2 with on-screen arrows, 3 with a steering wheel and 4
    /// with a joystick. Any other value changes nothing. Each branch switches the panels, saves
    /// "control" and then sets up the car for the current scene.
    /// </summary>
    IEnumerator WaitCar(int con)
    {
        if (iSFirstPlay)
        {
            // Scaled time, so this first wait needs timeScale above zero.
            yield return new WaitForSeconds(0.01f);
            iSFirstPlay = false;
        }




        if (con == 3) {
			Arrw.SetActive (false);
			Accelaro.SetActive (false);
			Steering.SetActive (true);
			joycont.SetActive (false);
			PlayerPrefs.SetInt ("control", 3);
			// "Online" goes to netWearkManegar.PlayerV, and every other scene except "1_gameUi"
			// goes to rCCCarChange.instance. In "1_gameUi" only the panels and the saved value
			// change.
			if (Application.loadedLevelName == "Online") {
				netWearkManegar.PlayerV.GetComponent<RCCCarControllerV2> ().useAccelerometerForSteer = false;
				netWearkManegar.PlayerV.GetComponent<RCCCarControllerV2> ().steeringWheelControl = true;
				netWearkManegar.PlayerV.GetComponent<RCCCarControllerV2> ().leftArrowUI.gameObject.SetActive (false);
				netWearkManegar.PlayerV.GetComponent<RCCCarControllerV2> ().rightArrowUI.gameObject.SetActive (false);

				netWearkManegar.PlayerV.GetComponent<RCCCarControllerV2> ().mobileController = true;
				netWearkManegar.PlayerV.GetComponent<RCCCarControllerV2>().joystickcontroller = false;				
				// The on-foot character input and the camera are given the same joystick flag, so
				// walking follows the chosen scheme too.
				netWearkManegar.PlayerV.GetComponent<CharacterManager> ().CharacterController.GetComponent<CharacterInput> ().IsJoystic = false;
				CharacterCamera.GetComponent<ThirdPersonCamera.FreeForm>().IsJoystic = false;
					// Must come after joycont has been set above, because JoysticCharacterEnable
					// decides from joycont.activeSelf.
					JoysticCharacterEnable ();
			} else if (Application.loadedLevelName != "1_gameUi") {
				rCCCarChange.instance.GetComponent<RCCCarControllerV2> ().useAccelerometerForSteer = false;
				rCCCarChange.instance.GetComponent<RCCCarControllerV2> ().steeringWheelControl = true;
				rCCCarChange.instance.GetComponent<RCCCarControllerV2> ().leftArrowUI.gameObject.SetActive (false);
				rCCCarChange.instance.GetComponent<RCCCarControllerV2> ().rightArrowUI.gameObject.SetActive (false);

				rCCCarChange.instance.GetComponent<RCCCarControllerV2> ().mobileController = true;
				rCCCarChange.instance.GetComponent<RCCCarControllerV2>().joystickcontroller = false;
				rCCCarChange.instance.GetComponent<CharacterManager> ().CharacterController.GetComponent<CharacterInput> ().IsJoystic = false;
				CharacterCamera.GetComponent<ThirdPersonCamera.FreeForm>().IsJoystic = false;
					JoysticCharacterEnable ();
			}
		}
		else if(con == 1)
		{
			Arrw.SetActive (false);
			Accelaro.SetActive (true);
			Steering.SetActive (false);
			joycont.SetActive (false);
			PlayerPrefs.SetInt ("control", 1);
			if (Application.loadedLevelName == "Online") {
				netWearkManegar.PlayerV.GetComponent<RCCCarControllerV2> ().steeringWheelControl = false;
				netWearkManegar.PlayerV.GetComponent<RCCCarControllerV2> ().useAccelerometerForSteer = true;
				netWearkManegar.PlayerV.GetComponent<RCCCarControllerV2> ().leftArrowUI.gameObject.SetActive (false);
				netWearkManegar.PlayerV.GetComponent<RCCCarControllerV2> ().rightArrowUI.gameObject.SetActive (false);
				
				netWearkManegar.PlayerV.GetComponent<RCCCarControllerV2> ().mobileController = true;
				netWearkManegar.PlayerV.GetComponent<RCCCarControllerV2>().joystickcontroller = false;			
				netWearkManegar.PlayerV.GetComponent<CharacterManager> ().CharacterController.GetComponent<CharacterInput> ().IsJoystic = false;
				CharacterCamera.GetComponent<ThirdPersonCamera.FreeForm>().IsJoystic = false;
					JoysticCharacterEnable ();
			} else if (Application.loadedLevelName != "1_gameUi") {
				rCCCarChange.instance.GetComponent<RCCCarControllerV2> ().steeringWheelControl = false;
				rCCCarChange.instance.GetComponent<RCCCarControllerV2> ().useAccelerometerForSteer = true;
				rCCCarChange.instance.GetComponent<RCCCarControllerV2> ().leftArrowUI.gameObject.SetActive (false);
				rCCCarChange.instance.GetComponent<RCCCarControllerV2> ().rightArrowUI.gameObject.SetActive (false);

				rCCCarChange.instance.GetComponent<RCCCarControllerV2> ().mobileController = true;
				rCCCarChange.instance.GetComponent<RCCCarControllerV2>().joystickcontroller = false;
				rCCCarChange.instance.GetComponent<CharacterManager> ().CharacterController.GetComponent<CharacterInput> ().IsJoystic = false;
				CharacterCamera.GetComponent<ThirdPersonCamera.FreeForm>().IsJoystic = false;
					JoysticCharacterEnable ();
			}

		}
		else if(con == 2)
		{
			Arrw.SetActive (true);
			Accelaro.SetActive (false);
			Steering.SetActive (false);
			joycont.SetActive (false);
			PlayerPrefs.SetInt ("control",2);
			if (Application.loadedLevelName == "Online") {
				netWearkManegar.PlayerV.GetComponent<RCCCarControllerV2> ().steeringWheelControl = false;
				netWearkManegar.PlayerV.GetComponent<RCCCarControllerV2> ().useAccelerometerForSteer = false;
				netWearkManegar.PlayerV.GetComponent<RCCCarControllerV2> ().leftArrowUI.gameObject.SetActive (true);
				netWearkManegar.PlayerV.GetComponent<RCCCarControllerV2> ().rightArrowUI.gameObject.SetActive (true);

				netWearkManegar.PlayerV.GetComponent<RCCCarControllerV2> ().mobileController = true;
				netWearkManegar.PlayerV.GetComponent<RCCCarControllerV2>().joystickcontroller = false;
				netWearkManegar.PlayerV.GetComponent<CharacterManager> ().CharacterController.GetComponent<CharacterInput> ().IsJoystic = false;
				CharacterCamera.GetComponent<ThirdPersonCamera.FreeForm>().IsJoystic = false;
					JoysticCharacterEnable ();
			}
			else if(Application.loadedLevelName != "1_gameUi")
			{
				rCCCarChange.instance.GetComponent<RCCCarControllerV2> ().steeringWheelControl = false;
				rCCCarChange.instance.GetComponent<RCCCarControllerV2> ().useAccelerometerForSteer = false;
				rCCCarChange.instance.GetComponent<RCCCarControllerV2> ().leftArrowUI.gameObject.SetActive (true);
				rCCCarChange.instance.GetComponent<RCCCarControllerV2> ().rightArrowUI.gameObject.SetActive (true);

				rCCCarChange.instance.GetComponent<RCCCarControllerV2> ().mobileController = true;
				rCCCarChange.instance.GetComponent<RCCCarControllerV2>().joystickcontroller = false;
				rCCCarChange.instance.GetComponent<CharacterManager> ().CharacterController.GetComponent<CharacterInput> ().IsJoystic = false;
				CharacterCamera.GetComponent<ThirdPersonCamera.FreeForm>().IsJoystic = false;
					JoysticCharacterEnable ();
			}


		}
		else if(con == 4)
		{
			Arrw.SetActive (false);
			Accelaro.SetActive (false);
			Steering.SetActive (false);
			// This is the only scheme that turns mobileController off and joystickcontroller on.
			joycont.SetActive (true);
			PlayerPrefs.SetInt ("control", 4);
			if (Application.loadedLevelName == "Online") {
				netWearkManegar.PlayerV.GetComponent<RCCCarControllerV2> ().steeringWheelControl = false;
				netWearkManegar.PlayerV.GetComponent<RCCCarControllerV2> ().useAccelerometerForSteer = false;
				netWearkManegar.PlayerV.GetComponent<RCCCarControllerV2> ().leftArrowUI.gameObject.SetActive (false);
				netWearkManegar.PlayerV.GetComponent<RCCCarControllerV2> ().rightArrowUI.gameObject.SetActive (false);

				netWearkManegar.PlayerV.GetComponent<RCCCarControllerV2> ().mobileController = false;
				netWearkManegar.PlayerV.GetComponent<RCCCarControllerV2>().joystickcontroller = true;

				netWearkManegar.PlayerV.GetComponent<CharacterManager> ().CharacterController.GetComponent<CharacterInput> ().IsJoystic = true;
				CharacterCamera.GetComponent<ThirdPersonCamera.FreeForm>().IsJoystic = true;
				JoysticCharacterEnable ();
			}
			else if(Application.loadedLevelName != "1_gameUi")
			{
				rCCCarChange.instance.GetComponent<RCCCarControllerV2> ().steeringWheelControl = false;
				rCCCarChange.instance.GetComponent<RCCCarControllerV2> ().useAccelerometerForSteer = false;
				rCCCarChange.instance.GetComponent<RCCCarControllerV2> ().leftArrowUI.gameObject.SetActive (false);
				rCCCarChange.instance.GetComponent<RCCCarControllerV2> ().rightArrowUI.gameObject.SetActive (false);

				rCCCarChange.instance.GetComponent<RCCCarControllerV2> ().mobileController = false;
				rCCCarChange.instance.GetComponent<RCCCarControllerV2>().joystickcontroller = true;

				rCCCarChange.instance.GetComponent<CharacterManager> ().CharacterController.GetComponent<CharacterInput> ().IsJoystic = true;
				CharacterCamera.GetComponent<ThirdPersonCamera.FreeForm>().IsJoystic = true;
				JoysticCharacterEnable ();
			}
		}

	}
	/// <summary>
	/// Acts only in "Online" and "3_T_mapCity". On foot, the character joysticks are hidden when
	/// the joystick panel is active and shown otherwise. In a car, the boost, gas, handbrake and
	/// brake buttons follow the same rule. For example, choosing con 4 while driving hides all four
	/// buttons.
	/// </summary>
	public void JoysticCharacterEnable()
	{
		if (Application.loadedLevelName == "Online") {
			if (!netWearkManegar.PlayerV.GetComponent<CharacterManager> ().InCar) {
				if (joycont.activeSelf) {
					CharJoyLeft.SetActive (false);
					CharJoyRight.SetActive (false);
				} else {
					CharJoyLeft.SetActive (true);
					CharJoyRight.SetActive (true);
				}
			} else if (joycont.activeSelf) {
				rCCMobileButtons.boostButton.SetActive (false);
				rCCMobileButtons.gasButton.SetActive (false);
				rCCMobileButtons.handbrakeButton.SetActive (false);
				rCCMobileButtons.brakeButton.SetActive (false);
			} else {
				rCCMobileButtons.boostButton.SetActive (true);
				rCCMobileButtons.gasButton.SetActive (true);
				rCCMobileButtons.handbrakeButton.SetActive (true);
				rCCMobileButtons.brakeButton.SetActive (true);
			}
		} else if (Application.loadedLevelName == "3_T_mapCity") {
			if (!rCCCarChange.instance.GetComponent<CharacterManager> ().InCar) {
				if (joycont.activeSelf) {
					CharJoyLeft.SetActive (false);
					CharJoyRight.SetActive (false);
				} else {
					CharJoyLeft.SetActive (true);
					CharJoyRight.SetActive (true);
				}
			} else if (joycont.activeSelf) {
				rCCMobileButtons.boostButton.SetActive (false);
				rCCMobileButtons.gasButton.SetActive (false);
				rCCMobileButtons.handbrakeButton.SetActive (false);
				rCCMobileButtons.brakeButton.SetActive (false);
			} else {
				rCCMobileButtons.boostButton.SetActive (true);
				rCCMobileButtons.gasButton.SetActive (true);
				rCCMobileButtons.handbrakeButton.SetActive (true);
				rCCMobileButtons.brakeButton.SetActive (true);
			}
		}
	}
    public GameObject GlossinessSlider;

    /// <summary>
    /// Has an effect only in "1_gameUi". It applies and saves the level. Level 5 sets decal quality
    /// to 200 and shows the glossiness slider, and any other level sets 150 and hides it.
    /// </summary>
    public void QualityS(int quality)
    {

        if (SceneManager.GetActiveScene().name == "1_gameUi")
        {
            QualitySettings.SetQualityLevel(quality);
            PlayerPrefs.SetInt("quality", quality);
            if (quality == 5)
            {
                GetComponent<MainMenuScript>().newVehicle.GetComponent<DecalCarManager>().DecalRunTime.DecalQuality(200);
                GlossinessSlider.SetActive(true);
            }
            else
            {

                GetComponent<MainMenuScript>().newVehicle.GetComponent<DecalCarManager>().DecalRunTime.DecalQuality(150);
                GlossinessSlider.SetActive(false);
            }
        }
        
    }
	void Awake()
	{
        // GetInt returns 0 for a missing key. Any saved "quality" is therefore removed once, and
        // "q_reset" then blocks later clears.
        if (PlayerPrefs.GetInt("q_reset") == 0) {
            PlayerPrefs.DeleteKey("quality");
            PlayerPrefs.SetInt("q_reset", 1);
        }
        // A scene loaded while the menu had time frozen would otherwise start paused.
        Time.timeScale = 1;
        if (SceneManager.GetActiveScene().name == "1_gameUi") {
            // Replays the saved message flag, so a stored 101 hides MsgD on every load of the menu
            // scene.
            MSG(PlayerPrefs.GetInt("Msgxx", 0));
        }

    }
	/// <summary>
	/// A coroutine, so that quality can be applied after a delay. The scene-specific values are
	/// restored first, then controls and volumes for every scene.
	/// </summary>
	IEnumerator Start()
	{
		if (SceneManager.GetActiveScene ().name == "3_T_mapCity") {
			if (PlayerPrefs.GetInt ("shadowsLightning") == 1) {
				CloudSeysem.shadowsDuringDay = true;
				ShadowEnabeler.isOn = true;
			} else {
				CloudSeysem.shadowsDuringDay = false;
				ShadowEnabeler.isOn = false;
			}
		}
		// The shadow toggle and its label are revealed only when the current quality level is 5 in
		// the map scene.
		if (QualitySettings.GetQualityLevel() == 5) {
			if (SceneManager.GetActiveScene ().name == "3_T_mapCity") {
				ShadowEnabeler.gameObject.SetActive (true);
				ShadowEnabelerLaybel.SetActive (true);
			}
		}
		if (Application.loadedLevelName == "1_gameUi") {
			// Start runs after Awake, so this also erases the "q_reset" and "Msgxx" keys that
			// Awake just wrote.
			if (Deletepre == true) {
				PlayerPrefs.DeleteAll ();
			}
			// A value of 1 labels the button "EN", and any other value labels it with the fixed
			// Arabic text.
			if( PlayerPrefs.GetInt("Lang") == 1)
			{
				LangText.text = "EN";
			}
			else{
				LangText.text = "ﺔﻴﺑﺮﻋ";
			}
			// EnableVibrate stores 2 for off, and a missing key reads as 0, so only 1 counts as
			// on.
			if (PlayerPrefs.GetInt ("Vibrate") == 1) {
				ViverateT.isOn = true;
			} else
				ViverateT.isOn = false;
		}

		// Uses arrows (2) when nothing is saved.
		ChangeControls (PlayerPrefs.GetInt ("control", 2));
		musicS.value = PlayerPrefs.GetFloat ("Musicvolume",-20.0f);
		soundS.value = PlayerPrefs.GetFloat ("SounFxvolume",-40.0f);
		yield return new WaitForSeconds (2);
		// Runs two scaled seconds later. With no saved "quality" and a current level of 3, this
		// calls QualityS(3), which saves 3, sets decal quality to 150 and hides the slider.
		QualityS (PlayerPrefs.GetInt("quality", QualitySettings.GetQualityLevel ()));
	}
    public GameObject MsgD;
    /// <summary>
    /// Always saves x. When x is 101, MsgD is also hidden if it is assigned.
    /// </summary>
    public void MSG(int x)
    {
        PlayerPrefs.SetInt("Msgxx", x);
        if (PlayerPrefs.GetInt("Msgxx",0) == 101)
        {
            PlayerPrefs.SetInt("Msgxx", x);
            if (MsgD != null)
            {
                MsgD.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Saves 1 for on and 2 for off. Start ticks the toggle only for 1.
    /// </summary>
    public void EnableVibrate(bool vib)
	{
		if (vib == true) {
			
			PlayerPrefs.SetInt ("Vibrate", 1);
			Debug.Log ("ena");
		} else{
			
			PlayerPrefs.SetInt ("Vibrate", 2);
			Debug.Log ("des");
		}
	}
}
