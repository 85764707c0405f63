/*
 * Drives the game's menu and scene scripts through the GameTest host and checks what they visibly
 * change. Builders registered on Host.SceneBuilders rebuild a scene's objects on every
 * Host.LoadScene call, Host.Frame and Host.Run advance time, and PlayerPrefs carries choices from
 * one load to the next. Menu builds the options menu with every reference it touches, and LoadMenu
 * loads it into a named scene, so one test can change settings, reload and check what comes back.
 * Other tests compare the call lists recorded on the ads, sharing, game-service, movie and
 * recording types, so the order of those calls is part of each expectation.
 */
using System.Linq;
using Dalbedor.DecalSystem;
using Dalbedor.DecalSystem.Example;
using MyAdmobAds;
using Rewired.UI.ControlMapper;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.UI;
using XFrameEffect;
using Xunit;

public class MenuTests : GameTest
{
    /// <summary>
    /// Creates a named object in the chosen active state. Tests pass false when components must be
    /// added and wired first, because Unity runs Awake and OnEnable only once the object becomes
    /// active.
    /// </summary>
    static GameObject Obj(string name, bool active = true)
    {
        var go = new GameObject(name);
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Compares vectors by a distance under 0.01 rather than exact equality, since the values come
    /// out of smoothing and normalising math. On failure the message shows both vectors.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual) => Assert.True(Vector3.Distance(expected, actual) < 0.01f, $"{expected} != {actual}");

    /// <summary>
    /// Reads an exposed mixer parameter by name. The bool that GetFloat returns is ignored, so the
    /// test relies only on the value it asserts.
    /// </summary>
    static float Mixer(AudioMixer mixer, string name)
    {
        mixer.GetFloat(name, out float value);
        return value;
    }

    /// <summary>
    /// Builds a volume slider spanning -80 to 20 and hooks it to a menu handler, so setting value
    /// in a test reaches the menu as a drag would.
    /// </summary>
    static Slider Volume(UnityAction<float> changed)
    {
        var s = Obj("Volume").AddComponent<Slider>();
        s.minValue = -80;
        s.maxValue = 20;
        s.onValueChanged.AddListener(changed);
        return s;
    }

    /// <summary>
    /// Every Menu call sets these, so after a reload they refer to the car and decal component of
    /// the newest scene.
    /// </summary>
    GameObject car;
    DS_Decals decals;

    // The options menu as the menu, city and online scenes hold it, with the player car and its decal holder.
    OptionsMenu Menu()
    {
        // The car, walker and decal holder are made inactive and wired first. The holder is
        // activated only after its updater has a projector, a mesh list and a picker.
        car = Obj("Car", false);
        var rcc = car.AddComponent<RCCCarControllerV2>();
        rcc.leftArrowUI = Obj("Left");
        rcc.rightArrowUI = Obj("Right");
        var walker = Obj("PlayerMe", false);
        walker.AddComponent<CharacterInput>();
        // The walker is reached through the car's CharacterManager, which is how the control-mode
        // test finds the CharacterInput whose IsJoystic it checks.
        car.AddComponent<CharacterManager>().CharacterController = walker;
        var holder = Obj("CarDecals(Clone)", false);
        decals = holder.AddComponent<DS_Decals>();
        var updater = holder.AddComponent<RuntimeDecalsUpdater>();
        updater.a_Projector = new[] { Obj("Projector").AddComponent<DS_DecalProjector>() };
        updater.m_AffectedMeshFilters = new MeshFilter[0];
        updater.decalPicker = Obj("Picker").AddComponent<HSVPicker>();
        holder.SetActive(true);
        var vehicle = Obj("Vehicle", false);
        // The quality assertions read the shader LOD on decals.CurrentMaterial, the decal
        // component on this holder.
        vehicle.AddComponent<DecalCarManager>().DecalRunTime = updater;

        // Every reference the menu uses is assigned while Options is inactive, and the object is
        // activated last, so the menu's Awake and OnEnable see a complete set.
        var go = Obj("Options", false);
        var main = go.AddComponent<MainMenuScript>();
        (main.DriftSlider, main.FrontSus, main.RearSus) = (Obj("Drift").AddComponent<Slider>(), Obj("FrontSus").AddComponent<Slider>(), Obj("RearSus").AddComponent<Slider>());
        main.newVehicle = vehicle;
        var m = go.AddComponent<OptionsMenu>();
        // English starts hidden and Arabic starts shown; ChangeLang(0) and ChangeLang(1) later
        // flip these two objects.
        m.Englesh = Obj("EN", false);
        m.Arabic = Obj("AR");
        m.Arrw = Obj("Arrows");
        m.Accelaro = Obj("Tilt");
        m.Steering = Obj("Wheel");
        m.joycont = Obj("Joystick");
        m.options = Obj("OptionsPanel", false);
        // The Animator lets the close test read the triggers that are set on the options panel.
        m.options.AddComponent<Animator>();
        m.InfoMenu = Obj("Info", false);
        m.optionsEN = Obj("OptionsPanelEN", false);
        m.InfoMenuEN = Obj("InfoEN", false);
        m.ViverateT = Obj("Vibrate").AddComponent<Toggle>();
        // These listeners mean that setting isOn, or moving a slider, in a test goes through
        // EnableVibrate, ChangedSoundSlider or ChangedSoundFXSlider just as user input would.
        m.ViverateT.onValueChanged.AddListener(m.EnableVibrate);
        m.musicS = Volume(m.ChangedSoundSlider);
        m.soundS = Volume(m.ChangedSoundFXSlider);
        // Music and effects use separate mixers: the tests read Musicvolume from the first and
        // SounFxvolume from the second.
        m.Musicx = new AudioMixer();
        m.SoundFx = new AudioMixer();
        m.GameButtons = new[] { Obj("Gas"), Obj("Brake") };
        m.LangText = Obj("LangText").AddComponent<Text>();
        m.CharacterCamera = Obj("CharacterCamera");
        m.CharacterCamera.AddComponent<ThirdPersonCamera.FreeForm>();
        m.rCCMobileButtons = Obj("MobileButtons").AddComponent<RCCMobileButtons>();
        m.rCCMobileButtons.gasButton = Obj("GasButton");
        m.rCCMobileButtons.brakeButton = Obj("BrakeButton");
        m.rCCMobileButtons.handbrakeButton = Obj("HandbrakeButton");
        m.rCCMobileButtons.boostButton = Obj("BoostButton");
        // Opening the options hides this single HUD object, and closing them shows it again.
        m.DesebeldObjects = new[] { Obj("Hud") };
        m.CloudSeysem = Obj("UniStorm").AddComponent<UniStormMobileWeatherSystem_C>();
        // The shadow toggle and its label start hidden. The shadows test expects both to be shown
        // once the city map loads at quality 5.
        m.ShadowEnabeler = Obj("Shadows", false).AddComponent<Toggle>();
        m.ShadowEnabeler.onValueChanged.AddListener(m.EnableShadow);
        m.ShadowEnabelerLaybel = Obj("ShadowsLabel", false);
        m.CharJoyLeft = Obj("JoyLeft");
        m.CharJoyRight = Obj("JoyRight");
        m.GlossinessSlider = Obj("Glossiness", false);
        m.MsgD = Obj("Message");
        m.rCCCarChange = Obj("RCCCarChange").AddComponent<RCCCarChange>();
        // RCCCarChange.instance and NetWearkManegar.PlayerV both point at the same car. The
        // control-mode theory reads its flags from this one car in both the city and Online
        // scenes.
        m.rCCCarChange.instance = car;
        m.netWearkManegar = Obj("_NetworkManegar", false).AddComponent<NetWearkManegar>();
        m.netWearkManegar.PlayerV = car;
        go.SetActive(true);
        return m;
    }

    /// <summary>
    /// Registers Menu as the scene's builder, so every later LoadScene with that name builds a
    /// fresh menu. It then loads the scene and returns the OptionsMenu found in it.
    /// </summary>
    OptionsMenu LoadMenu(string scene)
    {
        Host.SceneBuilders[scene] = () => Menu();
        Host.LoadScene(scene);
        return Object.FindObjectOfType<OptionsMenu>();
    }

    [Fact] // Language choice shows the English texts, sprites and mapper language once the scene reloads
    public void Language_ChoiceRebuildsTheSceneInEnglish()
    {
        // The font is registered under a resource name, and Assert.Same later checks that the
        // English title uses this exact font.
        var font = new Font();
        Resources.Register("BEBAS", font);
        Sprite arabic = new Sprite(), english = new Sprite();
        var en = ScriptableObject.CreateInstance<LanguageData>();
        // The UI scene holds a title with Arabic text and an English replacement, a logo with an
        // English sprite, a control mapper with an English language asset, and the options menu.
        // Each object is wired while inactive.
        Host.SceneBuilders["1_gameUi"] = () =>
        {
            var title = Obj("Title", false);
            title.AddComponent<Text>().text = "ﺐﻌﻟﺍ";
            var lang = title.AddComponent<LangScripts>();
            lang.EnText = "PLAY";
            lang.LeftRight = true;
            lang.FontSizex = 50;
            title.SetActive(true);
            var logo = Obj("Logo", false);
            logo.AddComponent<Image>().sprite = arabic;
            logo.AddComponent<LangSprite>().EnSprite = english;
            logo.SetActive(true);
            var mapper = Obj("Mapper", false);
            mapper.AddComponent<ControlMapper>();
            mapper.AddComponent<InputLang>().En = en;
            mapper.SetActive(true);
            Menu();
        };
        Host.LoadScene("1_gameUi");
        // One frame lets start-up code run. Until a language is chosen, the Arabic text, the
        // Arabic sprite, a null mapper language and the Arabic language label stay in place.
        Host.Frame();
        Text Title() => GameObject.Find("Title").GetComponent<Text>();
        Assert.Equal("ﺐﻌﻟﺍ", Title().text);
        Assert.Same(arabic, GameObject.Find("Logo").GetComponent<Image>().sprite);
        Assert.Null(GameObject.Find("Mapper").GetComponent<ControlMapper>().language);
        Assert.Equal("ﺔﻴﺑﺮﻋ", Object.FindObjectOfType<OptionsMenu>().LangText.text);

        // ChangeLang with no argument switches to English by storing 1 under Lang. The two frames
        // let the scene finish rebuilding before the new objects are read.
        Object.FindObjectOfType<OptionsMenu>().ChangeLang();
        Host.Frame();
        Host.Frame();
        Assert.Equal(1, PlayerPrefs.GetInt("Lang"));
        // After the rebuild the title shows EnText with the registered font and FontSizex 50.
        // Because LeftRight is set, its alignment is LowerLeft.
        Assert.Equal("PLAY", Title().text);
        Assert.Same(font, Title().font);
        Assert.Equal(50, Title().fontSize);
        Assert.Equal(TextAnchor.LowerLeft, Title().alignment);
        Assert.Same(english, GameObject.Find("Logo").GetComponent<Image>().sprite);
        Assert.Same(en, GameObject.Find("Mapper").GetComponent<ControlMapper>().language);
        // The menu is looked up again because the reload built a new one.
        var menu = Object.FindObjectOfType<OptionsMenu>();
        Assert.Equal("EN", menu.LangText.text);

        // ChangeLang with an index flips which language object is shown and stores the index: 0
        // for Arabic, 1 for English.
        menu.ChangeLang(0);
        Assert.True(menu.Arabic.activeSelf);
        Assert.False(menu.Englesh.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("Lang"));
        menu.ChangeLang(1);
        Assert.False(menu.Arabic.activeSelf);
        Assert.True(menu.Englesh.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("Lang"));

        // LangSwitch.Ar and En store the choice, and the next load of the scene shows the matching
        // title text.
        Obj("Switch").AddComponent<LangSwitch>().Ar();
        Host.LoadScene("1_gameUi");
        Assert.Equal("ﺐﻌﻟﺍ", Title().text);
        Obj("Switch").AddComponent<LangSwitch>().En();
        Host.LoadScene("1_gameUi");
        Assert.Equal("PLAY", Title().text);
        Assert.Empty(Host.Exceptions);
    }

    [Fact] // The first launch stores arrows as the control once and plays the logo; the video button's modes
    public void Splash_FirstLaunchSetsArrowsOnceAndPlaysTheMovies()
    {
        // The splash runs in 00_Lang. On a first launch it stores 2 under control, the arrows
        // mode.
        Host.SceneBuilders["00_Lang"] = () =>
        {
            var go = Obj("Splash", false);
            go.AddComponent<vedioSplash>();
            go.SetActive(true);
        };
        Host.LoadScene("00_Lang");
        Assert.Equal(2, PlayerPrefs.GetInt("control"));
        // A stored 4 survives the second load, so a value that is already present is kept.
        PlayerPrefs.SetInt("control", 4);
        Host.LoadScene("00_Lang");
        Assert.Equal(4, PlayerPrefs.GetInt("control"));
        var splash = Object.FindObjectOfType<vedioSplash>();
        // The video button is pressed twice. Its clip plays first with the Hidden mode and then
        // with CancelOnInput, after the logo that each of the two loads played.
        splash.ShowVedio();
        splash.ShowVedio();
        Assert.Equal(new[] { "Dalnovo logo for cars.mp4 Hidden", "Dalnovo logo for cars.mp4 Hidden",
            "Gamers Day 2017_1.mp4 Hidden", "Gamers Day 2017_1.mp4 CancelOnInput" }, Handheld.PlayedMovies);

        // With preferences cleared, the same splash built in 1_gameUi leaves control at 0 and adds
        // no movie to the four already played.
        PlayerPrefs.DeleteAll();
        Host.SceneBuilders["1_gameUi"] = Host.SceneBuilders["00_Lang"];
        Host.LoadScene("1_gameUi");
        Assert.Equal(0, PlayerPrefs.GetInt("control"));
        Assert.Equal(4, Handheld.PlayedMovies.Count);
    }

    [Fact] // Volumes, vibrate, control panels, quality with decal detail and glossiness, message; all restored at load
    public void Options_ChoicesAreAppliedSavedAndRestoredAtLoad()
    {
        // A little over two seconds pass before the values are read. With nothing saved, music is
        // at -20, effects at -40, arrows are the control and the decal shader LOD is 150.
        var m = LoadMenu("1_gameUi");
        Host.Run(2.1f);
        Assert.Equal(-20, Mixer(m.Musicx, "Musicvolume"));
        Assert.Equal(-40, Mixer(m.SoundFx, "SounFxvolume"));
        Assert.True(m.Arrw.activeSelf);
        Assert.False(m.joycont.activeSelf);
        Assert.Equal(150, decals.CurrentMaterial.shader.maximumLOD);

        // Each change goes through the wired listeners or the menu methods. QualityS(5) raises
        // both the quality level and the decal LOD to 200 and shows the glossiness slider, and
        // MSG(101) hides the message object.
        m.musicS.value = -5;
        m.soundS.value = -10;
        m.ViverateT.isOn = true;
        m.ChangeControls(4);
        m.QualityS(5);
        m.MSG(101);
        Assert.Equal(-5, Mixer(m.Musicx, "Musicvolume"));
        Assert.Equal(-10, Mixer(m.SoundFx, "SounFxvolume"));
        Assert.True(m.joycont.activeSelf);
        Assert.False(m.Arrw.activeSelf);
        Assert.Equal(5, QualitySettings.GetQualityLevel());
        Assert.Equal(200, decals.CurrentMaterial.shader.maximumLOD);
        Assert.True(m.GlossinessSlider.activeSelf);
        Assert.False(m.MsgD.activeSelf);

        // Quality is pushed down to 2 before the reload, which shows that the saved 5 is applied
        // again at load rather than kept from before.
        QualitySettings.SetQualityLevel(2);
        m = LoadMenu("1_gameUi");
        Assert.False(m.MsgD.activeSelf);
        // The restore finishes during this Run. Sliders and mixers return to -5 and -10, vibrate
        // is on, the joystick panel shows and the decal LOD is 200.
        Host.Run(2.1f);
        Assert.Equal(-5, m.musicS.value);
        Assert.Equal(-5, Mixer(m.Musicx, "Musicvolume"));
        Assert.Equal(-10, m.soundS.value);
        Assert.Equal(-10, Mixer(m.SoundFx, "SounFxvolume"));
        Assert.True(m.ViverateT.isOn);
        Assert.True(m.joycont.activeSelf);
        Assert.False(m.Arrw.activeSelf);
        Assert.Equal(5, QualitySettings.GetQualityLevel());
        Assert.Equal(200, decals.CurrentMaterial.shader.maximumLOD);
        Assert.True(m.GlossinessSlider.activeSelf);

        // Quality 1 brings the LOD back to 150 and hides glossiness. Switching vibrate off stores
        // 2 under Vibrate, not 0.
        m.QualityS(1);
        Assert.Equal(150, decals.CurrentMaterial.shader.maximumLOD);
        Assert.False(m.GlossinessSlider.activeSelf);
        m.ViverateT.isOn = false;
        Assert.Equal(2, PlayerPrefs.GetInt("Vibrate"));
        Assert.Empty(Host.Exceptions);
    }

    [Fact] // Opening pauses (not online) and hides the HUD, closing resumes; info panels by language; slow motion; HUD buttons
    public void Options_OpenCloseInfoSlowMotionAndHud()
    {
        // One frame lets the menu start before it is opened.
        var m = LoadMenu("1_gameUi");
        Host.Frame();
        // Opening shows the panel, hides the HUD and sets timeScale to 0 in this scene.
        m.OpenOptionMenu(1);
        Assert.True(m.options.activeSelf);
        Assert.False(m.DesebeldObjects[0].activeSelf);
        Assert.Equal(0, Time.timeScale);
        // Info(1) swaps the options panel for the info panel, and Info(2) swaps them back.
        m.Info(1);
        Assert.True(m.InfoMenu.activeSelf);
        Assert.False(m.options.activeSelf);
        m.Info(2);
        Assert.False(m.InfoMenu.activeSelf);
        Assert.True(m.options.activeSelf);
        // Closing restores timeScale 1 and the HUD at once. The panel itself hides only after a
        // short delay, by which time the End trigger has been set on its Animator.
        m.OpenOptionMenu(0);
        Assert.Equal(1, Time.timeScale);
        Assert.True(m.DesebeldObjects[0].activeSelf);
        Host.Run(0.05f);
        Assert.False(m.options.activeSelf);
        Assert.Equal(new[] { "End" }, m.options.GetComponent<Animator>().Triggers);

        // With Lang set to 1, Info(1) shows the English info panel and hides the English options
        // panel, while the Arabic info panel stays hidden.
        PlayerPrefs.SetInt("Lang", 1);
        m.Info(1);
        Assert.True(m.InfoMenuEN.activeSelf);
        Assert.False(m.optionsEN.activeSelf);
        Assert.False(m.InfoMenu.activeSelf);

        // SlowMotion switches timeScale between 0.3 and 1.
        m.SlowMotion();
        Assert.Equal(0.3f, Time.timeScale);
        m.SlowMotion();
        Assert.Equal(1, Time.timeScale);
        // GameButtonsHD sets every entry of GameButtons to the given active state.
        m.GameButtonsHD(false);
        Assert.All(m.GameButtons, b => Assert.False(b.activeSelf));
        m.GameButtonsHD(true);
        Assert.All(m.GameButtons, b => Assert.True(b.activeSelf));

        // In the Online scene, opening the options leaves timeScale at 1, so play continues.
        m = LoadMenu("Online");
        m.OpenOptionMenu(1);
        Assert.Equal(1, Time.timeScale);
    }

    [Theory] // Control modes 1 to 4 set the car's controller, the character's input and camera, and the sticks or pedals
    [InlineData("3_T_mapCity")]
    [InlineData("Online")]
    public void Options_ControlModesSetCarAndCharacter(string scene)
    {
        // A short run after loading lets the saved or default mode be applied before the flags are
        // read.
        var m = LoadMenu(scene);
        Host.Run(0.05f);
        var rcc = car.GetComponent<RCCCarControllerV2>();
        var input = car.GetComponent<CharacterManager>().CharacterController.GetComponent<CharacterInput>();
        var cam = m.CharacterCamera.GetComponent<ThirdPersonCamera.FreeForm>();
        (bool, bool, bool, bool, bool, bool, bool) Flags() => (rcc.useAccelerometerForSteer, rcc.steeringWheelControl,
            rcc.leftArrowUI.activeSelf && rcc.rightArrowUI.activeSelf, rcc.mobileController, rcc.joystickcontroller, input.IsJoystic, cam.IsJoystic);
        // The tuple holds, in order: tilt steering, wheel steering, both arrow buttons shown,
        // mobile controller, joystick controller, character input joystick and camera joystick.
        // With nothing saved the mode is 2: arrows with the mobile controller.
        Assert.Equal((false, false, true, true, false, false, false), Flags());
        // Mode 1 turns on tilt and keeps the mobile controller. It shows the tilt panel instead of
        // the arrows panel.
        m.ChangeControls(1);
        Assert.Equal((true, false, false, true, false, false, false), Flags());
        Assert.True(m.Accelaro.activeSelf);
        Assert.False(m.Arrw.activeSelf);
        // Mode 4 turns off the mobile controller and puts the car, character and camera on the
        // joystick. It also hides the gas and boost buttons.
        m.ChangeControls(4);
        Assert.Equal((false, false, false, false, true, true, true), Flags());
        Assert.False(m.rCCMobileButtons.gasButton.activeSelf);
        Assert.False(m.rCCMobileButtons.boostButton.activeSelf);
        // Mode 2 brings back the arrows and shows all four pedal buttons again.
        m.ChangeControls(2);
        Assert.Equal((false, false, true, true, false, false, false), Flags());
        Assert.True(m.Arrw.activeSelf);
        Assert.All(new[] { m.rCCMobileButtons.gasButton, m.rCCMobileButtons.brakeButton, m.rCCMobileButtons.handbrakeButton,
            m.rCCMobileButtons.boostButton }, b => Assert.True(b.activeSelf));
        // Passing through mode 4 first shows that mode 3 restores the gas and handbrake buttons
        // that 4 hid. Mode 3 also turns on wheel steering and the wheel panel.
        m.ChangeControls(4);
        m.ChangeControls(3);
        Assert.Equal((false, true, false, true, false, false, false), Flags());
        Assert.True(m.Steering.activeSelf);
        Assert.True(m.rCCMobileButtons.gasButton.activeSelf);
        Assert.True(m.rCCMobileButtons.handbrakeButton.activeSelf);
        // With the player out of the car, mode 4 hides the character's left and right joysticks
        // and mode 1 shows them. The last mode chosen, 1, is the one stored under control.
        car.GetComponent<CharacterManager>().InCar = false;
        m.ChangeControls(4);
        Assert.False(m.CharJoyLeft.activeSelf);
        Assert.False(m.CharJoyRight.activeSelf);
        m.ChangeControls(1);
        Assert.True(m.CharJoyLeft.activeSelf);
        Assert.True(m.CharJoyRight.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("control"));
        Assert.Empty(Host.Exceptions);
    }

    [Fact] // Shadows in the city map: the toggle saves and sets the weather's day shadows, shown and restored at quality 5
    public void Options_ShadowsInTheCityMap()
    {
        // Shadows are saved as on and quality is 5 before the city map loads; in this case the
        // toggle and its label are shown.
        PlayerPrefs.SetInt("shadowsLightning", 1);
        QualitySettings.SetQualityLevel(5);
        var m = LoadMenu("3_T_mapCity");
        Host.Frame();
        Assert.True(m.CloudSeysem.shadowsDuringDay);
        Assert.True(m.ShadowEnabeler.isOn);
        Assert.True(m.ShadowEnabeler.gameObject.activeSelf);
        Assert.True(m.ShadowEnabelerLaybel.activeSelf);
        // Turning the toggle off goes through EnableShadow, which clears the weather system's day
        // shadows and stores 0. After the reload both stay off.
        m.ShadowEnabeler.isOn = false;
        Assert.False(m.CloudSeysem.shadowsDuringDay);
        Assert.Equal(0, PlayerPrefs.GetInt("shadowsLightning"));
        m = LoadMenu("3_T_mapCity");
        Host.Frame();
        Assert.False(m.CloudSeysem.shadowsDuringDay);
        Assert.False(m.ShadowEnabeler.isOn);
    }

    [Fact] // Level, tuning mode, traffic, frame rate and the optimiser effect (offline, online, never in 00_Lang)
    public void LevelAndModeChoices()
    {
        // SelectYourLevel and GoToTuningScene store their arguments under SelectYourLevel and
        // IsTuningMood.
        Obj("Levels").AddComponent<SelectLevel>().SelectYourLevel(3);
        Assert.Equal(3, PlayerPrefs.GetInt("SelectYourLevel"));
        Obj("Tuning", false).AddComponent<CarTuningMenu>().GoToTuningScene(1);
        Assert.Equal(1, PlayerPrefs.GetInt("IsTuningMood"));

        GameObject traffic = null;
        // Each effect starts disabled, so a later enabled value shows that something turned it on.
        XFrameManager Effect(GameObject go) { var fx = go.AddComponent<XFrameManager>(); fx.enabled = false; return fx; }
        // City builds a main camera with the effect, a traffic root, and a level object carrying
        // the traffic switch, the frame-rate setter at 60 and the optimiser. The same builder also
        // serves 00_Lang.
        void City()
        {
            var cam = Obj("Camera", false);
            cam.tag = "MainCamera";
            cam.AddComponent<Camera>();
            Effect(cam);
            cam.SetActive(true);
            traffic = Obj("Traffic", false);
            var go = Obj("Level", false);
            go.AddComponent<DisableTraffic>().Traffic = traffic;
            go.AddComponent<StaticFPS>().FrameRate = 60;
            go.AddComponent<Optimaizer>();
            go.SetActive(true);
        }
        Host.SceneBuilders["3_T_mapCity"] = City;
        Host.SceneBuilders["00_Lang"] = City;
        Host.LoadScene("3_T_mapCity");
        Host.Frame();
        Assert.False(traffic);
        // After one frame the frame rate is 60, and the camera effect stays off while nothing is
        // saved.
        Assert.Equal(60, Application.targetFrameRate);
        Assert.False(Camera.main.GetComponent<XFrameManager>().enabled);

        // With TatweefOrNot at 1, EnableObtimaizer(1) stores 1 under Optimaizer, brings the
        // traffic back and enables the camera effect.
        PlayerPrefs.SetInt("TatweefOrNot", 1);
        Object.FindObjectOfType<Optimaizer>().EnableObtimaizer(1);
        Host.Frame();
        Assert.Equal(1, PlayerPrefs.GetInt("Optimaizer"));
        Assert.True(traffic.activeSelf);
        Assert.True(Camera.main.GetComponent<XFrameManager>().enabled);

        // In 00_Lang the effect stays off even though Optimaizer is saved as 1.
        Host.LoadScene("00_Lang");
        Assert.False(Camera.main.GetComponent<XFrameManager>().enabled);

        XFrameManager online = null;
        // The Online builder puts the effect on the fourth object given to
        // NetWearkManegar.SetItActive, named PlayerCamera. The saved setting enables it at load.
        Host.SceneBuilders["Online"] = () =>
        {
            var net = Obj("_NetworkManegar", false);
            var holders = new[] { Obj("a"), Obj("b"), Obj("c"), Obj("PlayerCamera") };
            online = Effect(holders[3]);
            net.AddComponent<NetWearkManegar>().SetItActive = holders;
            net.SetActive(true);
            Obj("Optimaizer", false).AddComponent<Optimaizer>().gameObject.SetActive(true);
        };
        Host.LoadScene("Online");
        Assert.True(online.enabled);
    }

    [Fact] // The follow camera settles behind and above the target looking at it; the look-at snaps beside and turns to it, smoothly or at once
    public void Cameras_FollowAndLookAtTheTarget()
    {
        // The target sits at (10, 0, 0) turned 90 degrees about y, so its forward is +x and behind
        // it lies -x. It carries the CameraTarget tag.
        var target = Obj("Car", false);
        target.tag = "CameraTarget";
        target.transform.position = new Vector3(10, 0, 0);
        target.transform.eulerAngles = new Vector3(0, 90, 0);
        target.SetActive(true);
        // timeScale is set to 0 before the follow camera is activated, and activating it returns
        // timeScale to 1.
        Time.timeScale = 0;
        var follow = Obj("Camera", false);
        follow.AddComponent<SmoothFollowCSharp>();
        follow.SetActive(true);
        Assert.Equal(1, Time.timeScale);
        var look = Obj("LookCamera", false);
        // With smoothing on, the look-at camera places itself at once beside the target at (14, 1,
        // 4), an offset of (4, 1, 4).
        look.AddComponent<SmoothLookAt>().target = target.transform;
        look.SetActive(true);
        Near(new Vector3(14, 1, 4), look.transform.position);
        // The second look-at camera has smooth set to false, so it turns to the target without
        // easing.
        var snap = Obj("SnapCamera", false);
        var lookAt = snap.AddComponent<SmoothLookAt>();
        (lookAt.target, lookAt.smooth) = (target.transform, false);
        snap.SetActive(true);

        // After five seconds the follow camera rests 10 behind and 5 above the target, at (0, 5,
        // 0), facing along (10, -5, 0). Both look-at cameras face along (-4, -1, -4), the
        // direction from (14, 1, 4) back to (10, 0, 0).
        Host.Run(5);
        Near(new Vector3(0, 5, 0), follow.transform.position);
        Near(new Vector3(10, -5, 0).normalized, follow.transform.forward);
        Near(new Vector3(-4, -1, -4).normalized, look.transform.forward);
        Near(new Vector3(-4, -1, -4).normalized, snap.transform.forward);
    }

    [Fact] // GameAds loads at start and serves the scene's interstitial; banners on demand
    public void Ads_GameAdsServeByScene()
    {
        // Builds an ads object whose banner-on-start flag and adsOgury reference are set before
        // activation. It then runs one frame so the start code runs.
        GameAds Ads(bool banner)
        {
            var go = Obj("Ads", false);
            var ads = go.AddComponent<GameAds>();
            ads.ShowBannerOnStart = banner;
            ads.adsOgury = Obj("Ogury").AddComponent<AdsOgury>();
            go.SetActive(true);
            Host.Frame();
            return ads;
        }
        Host.LoadScene("1_gameUi");
        var menuAds = Ads(true);
        // In the menu scene, start makes two Init calls, then starts and loads an interstitial. It
        // creates the banner because ShowBannerOnStart is true.
        Assert.Equal(new[] { "Init", "Init", "StartInterstitialAd", "LoadInterstitialAd", "BannerCreate" }, AdsAdmobUniversal.Calls);
        // In this scene showINTERS is served by adsOgury and adds nothing to the call list.
        // ShowInterAltirnative then shows the loaded interstitial.
        menuAds.showINTERS();
        Assert.Equal(1, AdsOgury.Served);
        Assert.Equal(5, AdsAdmobUniversal.Calls.Count);
        menuAds.ShowInterAltirnative();
        Assert.Equal("ShowInterstitialAd", AdsAdmobUniversal.Calls.Last());

        // The call list is cleared after the city map loads, so only the new component's calls are
        // compared. Start runs the same way but without a banner, showINTERS shows an interstitial
        // directly, and hiding and showing the banner destroy and create it.
        Host.LoadScene("3_T_mapCity");
        AdsAdmobUniversal.Calls.Clear();
        var cityAds = Ads(false);
        cityAds.showINTERS();
        cityAds.HideBanner();
        cityAds.ShowBanner();
        Assert.Equal(new[] { "Init", "Init", "StartInterstitialAd", "LoadInterstitialAd", "ShowInterstitialAd", "BannerDestroy", "BannerCreate" },
            AdsAdmobUniversal.Calls);
        // The adsOgury serve count stays at 1, so in the city map it is not used.
        Assert.Equal(1, AdsOgury.Served);
    }

    [Fact] // Unity Ads show only when ready; a rewarded video's result gives an interstitial or the banner back
    public void Ads_RewardedVideoResults()
    {
        // Before Advertisement.Ready is set, neither ShowAd nor ShowRewardedAd shows anything or
        // touches the banner.
        var ads = Obj("UnityAds").AddComponent<UnityAdsExamplexxx>();
        ads.ShowAd();
        ads.ShowRewardedAd();
        Assert.Empty(Advertisement.Shown);
        Assert.Empty(AdsAdmobUniversal.Calls);

        // Each rewarded video destroys the banner before it plays. A finished video starts an
        // interstitial, while a skipped or failed one creates the banner again; the plain ShowAd
        // adds no banner call.
        Advertisement.Ready = true;
        ads.ShowAd();
        ads.ShowRewardedAd();
        Advertisement.EndShow(ShowResult.Finished);
        ads.ShowRewardedAd();
        Advertisement.EndShow(ShowResult.Skipped);
        ads.ShowRewardedAd();
        Advertisement.EndShow(ShowResult.Failed);
        Assert.Equal(new[] { "Show", "Show rewardedVideo", "Show rewardedVideo", "Show rewardedVideo" }, Advertisement.Shown);
        Assert.Equal(new[] { "BannerDestroy", "StartInterstitialAd", "BannerDestroy", "BannerCreate", "BannerDestroy", "BannerCreate" },
            AdsAdmobUniversal.Calls);
    }

    [Fact] // Sharing the score, the links, and both screenshots (interface swapped for the capture, then back)
    public void Share_ScoreLinksAndScreenshots()
    {
        // The best score and an 800 by 600 screen are set first. The score is appended to the
        // share text, and each screenshot must read the full screen area.
        PlayerPrefs.SetInt("BestScore", 120);
        Screen.width = 800;
        Screen.height = 600;
        var go = Obj("Share", false);
        var share = go.AddComponent<UM_Social_NativeSharing>();
        share.GameUi = Obj("GameUi");
        share.HajwalaLogo = Obj("Logo", false);
        go.SetActive(true);
        // ShareGame shares a caption and a text with no image, at once.
        share.ShareGame();
        Assert.Equal(("QuavefenGames", "https://play.google.com/store/search?q=quavefen%20games     Score120", (Texture2D)null), UM_ShareUtility.Shared[0]);
        // Each link button opens its own fixed address; the expected list follows the order of
        // these calls.
        share.InistaGram();
        share.RateGame();
        share.QuavefenWib();
        share.HajwalaFb();
        share.quavefenTwiiter();
        share.NCS();
        Assert.Equal(new[] { "https://www.instagram.com/rababagames/", "market://details?id=com.QuavefenGames.SL", "http://www.rababagames.example/",
            "fb://page/100000000000000", "twitter:///user?screen_name=QUAVEFENGames", "https://www.youtube.com/user/NoCopyrightSounds" }, Application.OpenedURLs);

        // ScreenShot hides the game UI and shows the logo at once but shares nothing until a frame
        // passes. It then shares the full 800 by 600 capture and restores both objects.
        share.ScreenShot();
        Assert.False(share.GameUi.activeSelf);
        Assert.True(share.HajwalaLogo.activeSelf);
        Assert.Single(UM_ShareUtility.Shared);
        Host.Frame();
        Assert.Equal(("Hajwala", ""), (UM_ShareUtility.Shared[1].Caption, UM_ShareUtility.Shared[1].Message));
        Assert.Equal(new[] { new Rect(0, 0, 800, 600) }, UM_ShareUtility.Shared[1].Image.ReadAreas);
        Assert.True(share.GameUi.activeSelf);
        Assert.False(share.HajwalaLogo.activeSelf);

        // ScreenShootCamera does the same with a list of objects to hide and one watermark to
        // show. Through its GameAds it also destroys the banner for the capture and creates it
        // again after the frame.
        var camGo = Obj("ShotCamera", false);
        var shot = camGo.AddComponent<ScreenShootCamera>();
        shot.SetThemActiveFalse = new[] { Obj("Hud"), Obj("Map") };
        shot.SetThemActiveTrue = Obj("Watermark", false);
        shot.Gadds = Obj("Ads").AddComponent<GameAds>();
        camGo.SetActive(true);
        Host.Frame();
        shot.ScreenShot();
        Assert.All(shot.SetThemActiveFalse, g => Assert.False(g.activeSelf));
        Assert.True(shot.SetThemActiveTrue.activeSelf);
        Assert.Equal("BannerDestroy", AdsAdmobUniversal.Calls.Last());
        Host.Frame();
        Assert.Equal(3, UM_ShareUtility.Shared.Count);
        Assert.Equal(new[] { new Rect(0, 0, 800, 600) }, UM_ShareUtility.Shared[2].Image.ReadAreas);
        Assert.All(shot.SetThemActiveFalse, g => Assert.True(g.activeSelf));
        Assert.False(shot.SetThemActiveTrue.activeSelf);
        Assert.Equal("BannerCreate", AdsAdmobUniversal.Calls.Last());
    }

    [Fact] // After three seconds the service connects; once the player signs in the best score goes up and the name is kept
    public void Leaderboard_SubmitsTheBestScoreOnceConnected()
    {
        // The component waits about three seconds before connecting: there is nothing at 2.9
        // seconds and a Connect call by 3.1.
        PlayerPrefs.SetInt("BestScore", 250);
        var board = Obj("Leaderboard").AddComponent<LeadrBoardAndArchevmentsISOAndroid>();
        Host.Run(2.9f);
        Assert.Empty(UM_GameServiceManager.Calls);
        Host.Run(0.2f);
        Assert.Equal(new[] { "Connect" }, UM_GameServiceManager.Calls);
        // Once a player connects, the score is submitted as a SubmitScore call ending in the score
        // and 0, and the player's name is stored under playerName.
        UM_GameServiceManager.ConnectPlayer("Ali");
        Assert.Matches("^SubmitScore .+ 250 0$", UM_GameServiceManager.Calls[1]);
        Assert.Equal("Ali", PlayerPrefs.GetString("playerName"));

        // The two show methods and the static unlock helpers for both platforms produce the UI
        // calls and UnlockAchievement calls that follow the first two entries.
        board.ShowLeadersFuckers();
        board.ShowAchevments();
        ArchevmentsOnlinexmx.UnLockArchevments("Ach1", 100);
        ArchevmentsOnlinexmx.UnLockArchevmentsIos("Ach2", 50);
        Assert.Equal(new[] { "ShowLeaderBoardsUI", "ShowAchievementsUI", "UnlockAchievement Ach1", "UnlockAchievement Ach2" },
            UM_GameServiceManager.Calls.Skip(2));
    }

    [Fact] // A player already signed in when the script connects gets the score submitted at once
    public void Leaderboard_AlreadySignedInSubmitsAtStart()
    {
        PlayerPrefs.SetInt("BestScore", 70);
        // Here the player is connected before the component exists, so the submit comes right
        // after Connect, exactly once.
        UM_GameServiceManager.ConnectPlayer("Sara");
        Obj("Leaderboard").AddComponent<LeadrBoardAndArchevmentsISOAndroid>();
        Host.Run(3.1f);
        Assert.Equal("Connect", UM_GameServiceManager.Calls[0]);
        Assert.Single(UM_GameServiceManager.Calls.Skip(1), c => System.Text.RegularExpressions.Regex.IsMatch(c, "^SubmitScore .+ 70 0$"));
        Assert.Equal("Sara", PlayerPrefs.GetString("playerName"));
    }

    [Fact] // One button starts and stops recording, stopping plays the clip back; pause, resume, end
    public void Recording_ToggleButtonAndControls()
    {
        // Rec and StopRec are the two faces of one button: starting a recording hides Rec and
        // shows StopRec.
        var rec = Obj("Recorder").AddComponent<EveryPalyTesting>();
        rec.Rec = Obj("Rec");
        rec.StopRec = Obj("StopRec", false);
        rec.StartRecoring();
        Assert.False(rec.Rec.activeSelf);
        Assert.True(rec.StopRec.activeSelf);
        rec.PauseRecording();
        rec.ResumeRecording();
        // A second StartRecoring stops the recording, plays the clip back and swaps the buttons
        // back. endRecording also stops and plays back.
        rec.StartRecoring();
        Assert.True(rec.Rec.activeSelf);
        Assert.False(rec.StopRec.activeSelf);
        rec.endRecording();
        Assert.Equal(new[] { "StartRecording", "PauseRecording", "ResumeRecording", "StopRecording", "PlayLastRecording", "StopRecording", "PlayLastRecording" },
            Everyplay.Calls);
    }

    [Fact] // Typed Arabic is shown joined and in display order, numbers and Latin words in reading order; other text as typed
    public void ArabicInput_ShownShaped()
    {
        // FixInput receives each text change from the field and writes the shaped display form to
        // FakeText.
        var field = Obj("Field").AddComponent<InputField>();
        var fix = Obj("Fix").AddComponent<FixArabicInbutFeald>();
        fix.FakeText = Obj("Fake").AddComponent<Text>();
        field.onValueChanged.AddListener(fix.FixInput);
        field.text = "سلام";
        Assert.Equal("\uFEE1\uFEFC\uFEB3", fix.FakeText.text);

        var online = Obj("OnlineInputs").AddComponent<InbutArabicFix>();
        online.SearchText = Obj("Search").AddComponent<Text>();
        online.PrivateRoomText = Obj("Private").AddComponent<Text>();
        online.PlayerNameText = Obj("Name").AddComponent<Text>();
        // Each fix method writes to its own text. Arabic words are shaped and reordered while
        // numbers and Latin words keep reading order, and Latin-only text stays as typed.
        online.SearchFix("غرفة 12");
        online.PrivateRoomFix("Room 7");
        online.PlayerNameFix("Ali علي");
        Assert.Equal("12 ﺔﻓﺮﻏ", online.SearchText.text);
        Assert.Equal("Room 7", online.PrivateRoomText.text);
        Assert.Equal("ﻲﻠﻋ Ali", online.PlayerNameText.text);
    }

    [Fact] // Scene helpers: stop sign flag, direct children counted, canvas pushed back, 501 list items, two-key lookups
    public void SceneHelpers()
    {
        // DesableCollx sets the stop sign's active state to the flag it is given.
        var coll = Obj("Coll").AddComponent<DesableColl>();
        coll.StopSine = Obj("Stop");
        coll.DesableCollx(false);
        Assert.False(coll.StopSine.activeSelf);
        coll.DesableCollx(true);
        Assert.True(coll.StopSine.activeSelf);

        // Three children each have one child of their own. ShadowCastDesable counts only the three
        // direct children into xmx, not all six objects below it.
        var props = Obj("Props", false);
        for (int i = 0; i < 3; i++)
        {
            var child = Obj("Prop" + i);
            child.transform.SetParent(props.transform);
            Obj("Part").transform.SetParent(child.transform);
        }
        var shadows = props.AddComponent<ShadowCastDesable>();
        props.SetActive(true);

        // CanvasPriority moves the canvas 10 units along z on activation, from (1, 2, 3) to (1, 2,
        // 13).
        var canvas = Obj("Canvas", false);
        canvas.transform.position = new Vector3(1, 2, 3);
        canvas.AddComponent<CanvasPriority>();
        canvas.SetActive(true);
        Near(new Vector3(1, 2, 13), canvas.transform.position);

        // The item prefab is registered under Item with a Text child. TestLest fills the list with
        // 501 copies whose texts all begin with the same fixed prefix.
        var item = Obj("Item", false);
        var label = Obj("Text");
        label.AddComponent<Text>();
        label.transform.SetParent(item.transform);
        Resources.Register("Item", item);
        var list = Obj("List");
        var tester = Obj("Tester", false).AddComponent<TestLest>();
        tester.xmx = item;
        tester.xmxx2 = list;
        tester.gameObject.SetActive(true);
        Host.Frame();
        Assert.Equal(3, shadows.xmx);
        Assert.Equal(501, list.transform.childCount);
        Assert.All(list.transform.Cast<Transform>(), t => Assert.StartsWith("sdhasjkhdjk", t.Find("Text").GetComponent<Text>().text));

        // ContainsKey on a missing first key returns false rather than throwing. Indexing a first
        // key gives an inner table that can be assigned into without a prior add, and one entry
        // leaves exactly one element in the table.
        var table = new MultiKeyDictionary<string, int, string>();
        Assert.False(table.ContainsKey("cars", 1));
        Assert.Empty(table);
        table["cars"][1] = "Caprice";
        Assert.True(table.ContainsKey("cars", 1));
        Assert.False(table.ContainsKey("cars", 2));
        Assert.Equal("Caprice", table["cars"][1]);
        Assert.Single(table);
    }
}
