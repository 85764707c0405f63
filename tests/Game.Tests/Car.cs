/*
 * Builds in code the car prefab, its loadable assets and the garage and city cameras that the game
 * scripts look for, and registers them with Resources so that loads by path find them. Prefab
 * first runs RegisterAssets, then wires each component's fields to freshly made children and
 * stores the car under Path(carName). Spawn loads that path, rebuilds the prefab if needed and
 * instantiates it. It then hands the copy to whichever garage or city script sits on Camera.main,
 * so Garage or City has to run before Spawn for that hand-off to happen. Every root starts
 * inactive, so Unity does not wake its components while their fields are still unset.
 */
using System.Linq;
using Dalbedor.DecalSystem;
using Dalbedor.DecalSystem.Example;
using RootMotion.Demos;
using RootMotion.FinalIK;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's car prefab, the assets it loads and the scene objects its scripts find. Garage and City build into the
/// active scene: Host.LoadScene("1_gameUi" / "3_T_mapCity" / "Online") first.
/// </summary>
public static class Car
{
    /// <summary>NetWearkManegar.CarRes[0], the car "CurrntCar" 0 picks.</summary>
    public const string Name = "AB_Chevy_Caprice_14_WFL";
    /// <summary>The prefab's DwheelDeta: 225/45 R17 at track 0.8, rim 0, white rims, black glass, wheel type 6.</summary>
    public const string Wheels = "{\"SwapWheelsFrontRear\":{\"x\":-0.8,\"y\":-0.8},\"FrontRearWheelWidth\":{\"x\":225,\"y\":225},"
        + "\"FrontRearrimsize\":{\"x\":17,\"y\":17},\"FrontRearprofile\":{\"x\":45,\"y\":45},\"FrontRearWheelCollider\":{\"x\":0.326,\"y\":0.326},"
        + "\"RimNunAndCamber\":{\"x\":0,\"y\":0},\"WheelAndDiskTixture\":{\"x\":0,\"y\":0},\"RimColor\":\"#FFFFFF\",\"GlassColor\":\"#000000\","
        + "\"WheelsType\":6,\"WheelsSmokeColor\":0,\"WheelCamber\":0,\"CarInteriorNumber\":0}";

    /// <summary>
    /// Every prefab and every load goes through this one key, so Prefab's Register and Spawn's Load
    /// always agree on the car's path.
    /// </summary>
    public static string Path(string carName = Name) => "MyCars/" + carName;

    static GameObject Root(string name)
    {
        // Made inactive straight away, so Unity runs no Awake or OnEnable on components added
        // while building; Garage and City activate their roots only once every field is set.
        var go = new GameObject(name);
        go.SetActive(false);
        return go;
    }

    static GameObject Child(GameObject parent, string name, Vector3 at = default)
    {
        var go = new GameObject(name);
        // worldPositionStays is false, so the child takes its parent's frame and `at` is relative
        // to the parent; the default `at` places it on the parent's origin.
        go.transform.SetParent(parent.transform, false);
        go.transform.localPosition = at;
        return go;
    }

    static T Add<T>(GameObject parent, string name) where T : Component => Child(parent, name).AddComponent<T>();

    static MeshRenderer Mesh(GameObject parent, string name, params string[] materials)
    {
        var r = Add<MeshRenderer>(parent, name);
        // One new Standard material per name, in order, so code that picks a material by index or
        // name finds it here; for example, Windows gets [RearLight, GeneralWindows].
        r.sharedMaterials = materials.Select(m => new Material(Shader.Find("Standard")) { name = m }).ToArray();
        return r;
    }

    /// <summary>"RedyRim/Rim_1".."Rim_30" and "low_poly_wheel", "TireAndDisk/" textures, "CarDecals", "Interiors/Interior000".</summary>
    public static void RegisterAssets()
    {
        // Rims 1 to 30 each carry a renderer on the root and one "Disk" child with a "Disk"
        // material; low_poly_wheel below gets only the root renderer.
        for (int i = 1; i <= 30; i++)
        {
            var rim = Root("Rim_" + i);
            rim.AddComponent<MeshRenderer>();
            Mesh(rim, "Disk", "Disk");
            Resources.Register("RedyRim/Rim_" + i, rim);
        }
        var low = Root("low_poly_wheel");
        low.AddComponent<MeshRenderer>();
        Resources.Register("RedyRim/low_poly_wheel", low);
        // Tire textures 1..10 and brake textures 8 are 1x1, registered under their numbered
        // "TireAndDisk/" paths.
        for (int i = 1; i <= 10; i++) Resources.Register("TireAndDisk/Tire_" + i, new Texture2D(1, 1) { name = "Tire_" + i });
        for (int i = 1; i <= 8; i++) Resources.Register("TireAndDisk/brake_" + i, new Texture2D(1, 1) { name = "brake_" + i });

        var decals = Root("CarDecals");
        decals.AddComponent<DS_Decals>();
        var updater = decals.AddComponent<RuntimeDecalsUpdater>();
        // Four projectors, Projector0..Projector3, are children of the decal root; DecalTests
        // addresses them as a_Projector[0..3].
        updater.a_Projector = Enumerable.Range(0, 4).Select(i => Add<DS_DecalProjector>(decals, "Projector" + i)).ToArray();
        // A one-slot array whose slot stays unset here.
        updater.m_AffectedMeshFilters = new MeshFilter[1];
        Resources.Register("CarDecals", decals);

        var inter = Root("Interior000");
        var s = inter.AddComponent<InteriorScript>();
        // Every interior point sits at height 0.5 under the interior root, or under `parent` when
        // one is given; x and z default to 0, so CameraPos, Steer and DriverPos share x -0.4.
        Transform T(string name, float x = 0, float z = 0, GameObject parent = null) => Child(parent ?? inter, name, new Vector3(x, 0.5f, z)).transform;
        (s.CameraPos, s.Steer, s.Speed, s.RPM) = (T("CameraPos", -0.4f).gameObject, T("Steer", -0.4f, 0.5f).gameObject, T("Speed").gameObject, T("RPM").gameObject);
        (s.CameraTarget, s.Driver, s.DriverPos) = (T("CameraTarget").gameObject, T("Driver").gameObject, T("DriverPos", -0.4f));
        (s.LeftHand, s.RightHand, s.Leftleg, s.rightLeg) = (T("LeftHand"), T("RightHand"), T("LeftLeg"), T("RightLeg"));
        (s.LeftThigh, s.RightThigh, s.LeftShoulder, s.RightShoulder) = (T("LeftThigh"), T("RightThigh"), T("LeftShoulder"), T("RightShoulder"));
        // The loop below writes raw[0..3] without allocating raw, so it needs DetaSerializ's
        // constructor to provide at least four slots.
        s.DetaCh = new DetaSerializ();
        for (int i = 0; i < 4; i++)
        {
            // Seat 0 front right, 1 rear left, 2 rear right, 3 rear middle (the sides CharacterManager.DownInPlase exits by).
            var seat = T("Seat" + i, i == 3 ? 0 : i == 1 ? -0.4f : 0.4f, i == 0 ? 0 : -0.9f).gameObject;
            // Each seat gets its own leg and thigh points under the seat and starts empty, with
            // PlayerNumber equal to its index; the passenger test checks that riding sets IsEmpty
            // false on seat 0 and that leaving sets it back to true.
            s.DetaCh.raw[i] = new DetaSerializ.DataRaw { PlayerPos = seat.transform, Leftleg = T("LeftLeg", 0, 0, seat),
                rightLeg = T("RightLeg", 0, 0, seat), LeftThigh = T("LeftThigh", 0, 0, seat), RightThigh = T("RightThigh", 0, 0, seat), IsEmpty = true, PlayerNumber = i };
        }
        Resources.Register("Interiors/Interior000", inter);
    }

    /// <summary>Registers the assets and the car's prefab at Path(carName) and returns it (inactive: a test may add to it).</summary>
    public static GameObject Prefab(string carName = Name)
    {
        // RegisterAssets runs again on every call, so each call registers new objects under the
        // same paths.
        RegisterAssets();
        var car = Root(carName);
        // The car's prefab root, tagged "PlayerCar" and given a PhotonView, which
        // PhotonNetwork.Instantiate in CharacterTests needs to network the car.
        car.tag = "PlayerCar";
        car.AddComponent<PhotonView>();
        var rcc = car.AddComponent<RCCCarControllerV2>();
        var texts = car.AddComponent<CarTexts>();
        var paint = car.AddComponent<ColorPickerTester>();
        var decals = car.AddComponent<DecalCarManager>();
        var chars = car.AddComponent<CharacterManager>();
        car.AddComponent<RCCCharacterController>();
        car.AddComponent<PhotonVoiceRecorder>();
        car.AddComponent<PhotonVoiceSpeaker>();
        (rcc.automaticGear, paint.CarName, decals.IsDeBumber, texts.DwheelDeta) = (true, carName, true, Wheels);

        GameObject colliders = Child(car, "Wheel Colliders"), wheels = Child(car, "Wheel Transforms");
        var c = new WheelCollider[4];
        var t = new Transform[4];
        for (int i = 0; i < 4; i++)
        {
            // The arrays are filled in the order FL, FR, RL, RR; even i is the left side (x -0.8)
            // and i below 2 is the front (z 1.3), so i=3 (RR) sits at (0.8, 0.35, -1.3), and the
            // assignments below rely on that order.
            string n = new[] { "FL", "FR", "RL", "RR" }[i];
            var at = new Vector3(i % 2 == 0 ? -0.8f : 0.8f, 0.35f, i < 2 ? 1.3f : -1.3f);
            c[i] = Child(colliders, n, at).AddComponent<WheelCollider>();
            // Each collider object also gets an RCCWheelCollider, while the matching wheel
            // transform stays a plain object at the same point.
            c[i].gameObject.AddComponent<RCCWheelCollider>();
            t[i] = Child(wheels, n, at).transform;
        }
        (rcc.FrontLeftWheelCollider, rcc.FrontRightWheelCollider, rcc.RearLeftWheelCollider, rcc.RearRightWheelCollider) = (c[0], c[1], c[2], c[3]);
        (rcc.FrontLeftWheelTransform, rcc.FrontRightWheelTransform, rcc.RearLeftWheelTransform, rcc.RearRightWheelTransform) = (t[0], t[1], t[2], t[3]);

        // The chassis is both RCCCarControllerV2's chassis and the parent of the body, interior,
        // lights, plates and window texts.
        var chassis = rcc.chassis = Child(car, "Chassis");
        var body = paint.CarBody = Child(chassis, "Body");
        var mesh = Mesh(body, "BodyMesh", "Paint", "Chrome").gameObject;
        // An empty mesh named after the car.
        mesh.AddComponent<MeshFilter>().sharedMesh = new UnityEngine.Mesh { name = carName };
        // The box spans x ±0.9, y 0..1.4 and z ±2.2, so a ray from in front of or behind the car
        // meets it at z ±2.2. DecalTests relies on this: a car at the origin puts its decal at z
        // -2.2, and one at z 5 puts it at z 2.8.
        var box = mesh.AddComponent<BoxCollider>();
        (mesh.tag, box.size, box.center, paint.CarBodyMehs) = ("DestroyAI", new Vector3(1.8f, 1.4f, 4.4f), new Vector3(0, 0.7f, 0), mesh);
        var windows = Mesh(body, "Windows", "RearLight", "GeneralWindows");
        (paint.CarWindwosBody, paint.RearLightMat) = (windows.gameObject, windows.sharedMaterials[0]);
        // Index 1 of each bumper's materials is BumperPaint, and MaterialNumber is set to 1 on
        // both FT and RT.
        foreach (var n in new[] { "FT", "RT" }) Mesh(body, n, "Chrome", "BumperPaint").gameObject.AddComponent<MaterialNumberHelper>().MaterialNumber = 1;
        paint.CarInterior = new[] { Child(chassis, "Interior") };

        // One flare material is shared by every flare renderer below.
        var flare = new Material(Shader.Find("Mobile/Particles/Additive")) { name = "LightFlare", mainTexture = new Texture2D(1, 1) };
        var lights = Child(chassis, "Lights");
        rcc.headLights = Enumerable.Range(0, 5).Select(i =>
        {
            var l = Add<Light>(lights, "HeadLight" + i);
            // HeadLight0 is a bare Light; HeadLight1 to HeadLight4 also get a renderer using the
            // flare material.
            if (i > 0) l.gameObject.AddComponent<MeshRenderer>().sharedMaterial = flare;
            return l;
        }).ToArray();

        // Plates: a text's grandparent is what DecalCarManager hides with the bumper.
        Text[] Plate(GameObject canvas) => new[] { "NumberAR", "NumberEN", "CharAR", "CharEN" }.Select(n => Add<Text>(canvas, n)).ToArray();
        // Each plate is Plate/Canvas/text; the four texts come back in the order NumberAR,
        // NumberEN, CharAR, CharEN, which the assignments below index.
        Text[] f = Plate(Child(Child(chassis, "FrontPlate"), "Canvas")), r = Plate(Child(Child(chassis, "RearPlate"), "Canvas"));
        (texts.FrontCarNumberAR, texts.FrontCarNumberEN, texts.FrontCarCharAR, texts.FrontCarCharEN) = (f[0], f[1], f[2], f[3]);
        (texts.rearCarNumberAR, texts.rearCarNumberEN, texts.rearCarCharAR, texts.rearCarCharEN) = (r[0], r[1], r[2], r[3]);
        // Front and rear window texts share one parent, separate from the plates.
        var glass = Child(chassis, "WindowTexts");
        (texts.FrontText, texts.RearText) = (Add<Text>(glass, "FrontText"), Add<Text>(glass, "RearText"));

        var ui = Child(car, "CarUI");
        GameObject Btn(string name, bool on)
        {
            var b = Add<Button>(ui, name).gameObject;
            // Each button starts active or inactive as asked, which sets the in-car starting state
            // checked by CharacterTests.
            b.SetActive(on);
            return b;
        }
        // In-car controls start shown and on-foot controls start hidden, matching a character that
        // starts seated.
        rcc.UIButtons.InCarButtons = new[] { "Gas", "Gas (1)", "Brake", "Handbrake" }.Select(n => Btn(n, true)).ToArray();
        // The four on-foot controls start hidden; CharacterTests expects them shown after "xmx"
        // and hidden again on re-entry.
        rcc.UIButtons.OutCarButtons = new[] { "Joystick (1)", "Joystick (2)", "Moves", "Radial" }.Select(n => Btn(n, false)).ToArray();
        (rcc.UIButtons.FaceCameraToutchBad, rcc.leftArrowUI, rcc.rightArrowUI) = (Btn("FaceCamera", false), Btn("LeftArrow", true), Btn("RightArrow", true));

        // The walking character lives inside the car prefab: a Rigidbody, a capsule centred 1 unit
        // up, third-person control, and under "test" the IK, IK animation and Animator.
        var me = Child(car, "PlayerMe");
        var input = me.AddComponent<CharacterInput>();
        me.AddComponent<Rigidbody>();
        me.AddComponent<CapsuleCollider>().center = new Vector3(0, 1, 0);
        me.AddComponent<UserControlThirdPerson>();
        me.AddComponent<CharacterThirdPerson>();
        var test = Child(me, "test");
        test.AddComponent<FullBodyBipedIK>();
        test.AddComponent<CharacterAnimationThirdPersonIK>();
        test.AddComponent<Animator>();
        input.InteriorCam = Add<UltimateOrbitCamera>(me, "InteriorCam").gameObject;
        // The interior camera starts hidden; riding in another player's car shows it.
        input.InteriorCam.SetActive(false);
        (chars.InCarAnimations, chars.DriverAnimations, chars.TempAnimationController) = (new RuntimeAnimatorController { name = "InCar" },
            new RuntimeAnimatorController { name = "Driver" }, new RuntimeAnimatorController { name = "Walk" });
        var nameTag = Child(car, "PlayerName");
        nameTag.AddComponent<OnlinePlayerName>().PlayerName = Add<Text>(nameTag, "Text");

        // The car is registered still inactive, so callers can add components to it before Spawn
        // or PhotonNetwork.Instantiate copies it.
        Resources.Register(Path(carName), car);
        return car;
    }

    /// <summary>Instantiates the car (building the prefab if need be) as the camera's car: the garage's newVehicle or RCCCarChange.instance.</summary>
    public static GameObject Spawn(string carName = Name, Vector3 position = default)
    {
        var prefab = Resources.Load<GameObject>(Path(carName));
        // A loaded object without RCCCarControllerV2 does not count as the built car, so the
        // prefab is built and registered first.
        if (prefab.GetComponent<RCCCarControllerV2>() == null) prefab = Prefab(carName);
        // Placed at the given position with no rotation.
        var car = Object.Instantiate(prefab, position, Quaternion.identity);
        var cam = Camera.main;
        // Only the component actually on the main camera is given the car: MainMenuScript after
        // Garage, RCCCarChange after City, and neither if no main camera is found.
        if (cam != null && cam.GetComponent<MainMenuScript>() is MainMenuScript menu) menu.newVehicle = car;
        if (cam != null && cam.GetComponent<RCCCarChange>() is RCCCarChange change) change.instance = car;
        return car;
    }

    static GameObject MainCamera()
    {
        var cam = Root("Main Camera");
        // Tagged "MainCamera" so that Camera.main finds it once the caller activates it.
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        return cam;
    }

    /// <summary>The camera of "1_gameUi": MainMenuScript (pickers with a sliderR, sliders, toggle, 8 wheel-type buttons), MenuDecalManagers (4 slots, 13 stickers).</summary>
    public static MainMenuScript Garage()
    {
        // Both roots start inactive, like every Root.
        GameObject cam = MainCamera(), canvas = Root("Canvas");
        var menu = cam.AddComponent<MainMenuScript>();
        var stickers = cam.AddComponent<MenuDecalManagers>();
        GameObject Picker(string name)
        {
            var p = Child(canvas, name);
            // Every picker carries an HSVPicker whose sliderR is its "Glossiness" slider;
            // DecalTests sets the decal picker's slider.
            p.AddComponent<HSVPicker>().sliderR = Add<Slider>(p, "Glossiness");
            return p;
        }
        (menu.CarColorPaker, menu.RimsPaker, menu.TextWindowsPicker, menu.LightColor, menu.GlassColorP, menu.decalPicker) = (Picker("CarColor"),
            Picker("RimColor"), Picker("TextColor"), Picker("LightColor"), Picker("GlassColor"), Picker("DecalColor").GetComponent<HSVPicker>());
        (menu.DriftSlider, menu.FrontSus, menu.RearSus, menu.GearToggle) = (Add<Slider>(canvas, "Drift"), Add<Slider>(canvas, "FrontSus"), Add<Slider>(canvas, "RearSus"), Add<Toggle>(canvas, "Gear"));
        // Eight wheel-type images, then four sticker slots and thirteen decal sprites,
        // Decal0..Decal12; DecalTests reads the slots' sprite names.
        menu.WheelsTypeButtons = Enumerable.Range(0, 8).Select(i => Add<Image>(canvas, "WheelsType" + i)).ToArray();
        stickers.StecersSlots = Enumerable.Range(0, 4).Select(i => Add<Image>(canvas, "Sticker" + i)).ToArray();
        stickers.DecalImages = Enumerable.Range(0, 13).Select(i => new Sprite { name = "Decal" + i }).ToArray();
        // The canvas is activated before the camera, so the pickers and sliders are already active
        // when MainMenuScript and MenuDecalManagers wake.
        canvas.SetActive(true);
        cam.SetActive(true);
        return menu;
    }

    /// <summary>The city and online camera: RCCCamManager (inactive character camera), RCCCarCamera, RCC_CameraNew, RCCCarChange (its button under a pie menu of 6 emotes).</summary>
    public static RCCCarChange City()
    {
        // The character camera's root is never activated here, so RCCCamManager starts with it
        // hidden.
        GameObject cam = MainCamera(), character = Root("CharacterCamera"), pie = Root("PieMenu");
        var manager = cam.AddComponent<RCCCamManager>();
        cam.AddComponent<RCCCarCamera>();
        cam.AddComponent<RCC_CameraNew>();
        var change = cam.AddComponent<RCCCarChange>();
        manager.characterCamera = character.AddComponent<ThirdPersonCamera.CameraController>();
        character.AddComponent<ThirdPersonCamera.FreeForm>();
        // The pie menu gets six emote buttons, and RCCCarChange's character button is a child of
        // the same menu.
        pie.AddComponent<PingMenuDemo>().MoreButtons = new[] { "Armi", "Dow", "HandsUp", "SitDown", "StandUp", "Tablow" }.Select(n => Add<Button>(pie, n)).ToArray();
        change.CharButtonEvnet = Child(pie, "CharButton");
        // As in Garage, the pie menu is activated before the camera, so its buttons exist and are
        // active when the camera's scripts wake.
        pie.SetActive(true);
        cam.SetActive(true);
        return change;
    }
}
