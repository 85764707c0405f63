/*
 * Tests the walking character that rides in the car: choosing and saving its look, getting out and
 * back in offline, riding in another player's car online, and leaning its upper body on a slope.
 * Each test builds its scene from the Car helpers and drives it through Host frames, "xmx" presses
 * and Photon calls. Dressed adds the look component and its assets to the registered prefab, so
 * every later Spawn or network instantiate carries them. Online and Ride set up a room with a
 * second player, B; Ride also leaves everyone on foot before the test's own presses.
 */
using System.Linq;
using RootMotion.Demos;
using RootMotion.FinalIK;
using UnityEngine;
using Xunit;

public class CharacterTests : GameTest
{
    // The car prefab with CharacterCustomize (meshes, head bone and garments under PlayerMe/test), the 13 masks and 11 skin textures.
    static void Dressed()
    {
        // Builds the prefab and dresses it before anything spawns, so every copy made later has
        // CharacterCustomize.
        var car = Car.Prefab();
        var test = car.transform.Find("PlayerMe/test");
        GameObject Part(string n, Transform parent)
        {
            // Parts are added without being deactivated, so they share the inactive prefab's
            // state.
            var go = new GameObject(n);
            go.transform.SetParent(parent, false);
            return go;
        }
        SkinnedMeshRenderer Mesh(string n)
        {
            var r = Part(n, test).AddComponent<SkinnedMeshRenderer>();
            // Each part has its own material, so colouring one garment cannot change another
            // through a shared material.
            r.sharedMaterial = new Material(Shader.Find("Standard")) { name = n };
            return r;
        }
        var c = car.AddComponent<CharacterCustomize>();
        (c.CharacterMesh, c.dushdashFull, c.Halfdshdash) = (Mesh("Body"), Mesh("Thoob").gameObject, Mesh("HalfThoob").gameObject);
        (c.HeadBone, c.colorUi) = (Part("Head", test), Part("ColorUI", car.transform));
        for (int i = 0; i < 13; i++)
        {
            var mask = new GameObject("Mask" + i);
            // Masks are stored inactive under Character/Mask/0..12; Look lists the names of the
            // clones that end up under the head bone.
            mask.SetActive(false);
            Resources.Register("Character/Mask/" + i, mask);
        }
        for (int i = 0; i < 11; i++) Resources.Register("Character/Skin/" + i, new Texture2D(1, 1) { name = "Skin" + i });
    }

    // The "Online" scene in a room with player B: our car, B's copy of it and (if asked) B's own car at (10, 0, 0).
    static (GameObject mine, GameObject copy, GameObject theirs, PhotonPlayer b) Online(bool theirCar = false)
    {
        Host.LoadScene("Online");
        // City's camera supplies RCCCarChange, whose instance is set to our networked car below.
        var change = Car.City();
        PhotonNetwork.ConnectUsingSettings("1");
        PhotonNetwork.JoinOrCreateRoom("Room", new RoomOptions { maxPlayers = 4 }, TypedLobby.Default);
        var b = PhotonNetwork.AddPlayer("B");
        var mine = change.instance = PhotonNetwork.Instantiate(Car.Path(), Vector3.zero, Quaternion.identity, 0);
        // B's own car sits 10 units along x, clear of ours at the origin.
        var theirs = theirCar ? PhotonNetwork.InstantiateFor(b, Car.Path(), new Vector3(10, 0, 0), Quaternion.identity) : null;
        // The copy is B's instance of our car, so checks on it show what reaches the other player.
        return (mine, PhotonNetwork.CopyFor(b, mine), theirs, b);
    }

    static void Xmx()
    {
        // Each call is one press followed by one frame, so two calls in a row mean get out and
        // then get back in.
        ETCInput.PressButton("xmx");
        Host.Frame();
    }

    // Shown mask, skin texture, full and half garment, and the garments' colour.
    static (string, string, bool, bool, Color) Look(GameObject car)
    {
        var c = car.GetComponent<CharacterCustomize>();
        // The names of the head bone's children, which are the mask clones, joined by commas; an
        // empty mask list gives "".
        var heads = c.HeadBone.transform.Cast<Transform>().Select(t => t.name).ToArray();
        // The skin name is null when the body material has no texture; only the full garment's
        // colour is read, and the half garment is checked separately.
        return (string.Join(",", heads), c.CharacterMesh.sharedMaterial.mainTexture?.name, c.dushdashFull.activeSelf, c.Halfdshdash.activeSelf,
            c.dushdashFull.GetComponent<SkinnedMeshRenderer>().sharedMaterial.color);
    }

    static GameObject Garage()
    {
        // Reloads the garage scene and spawns a fresh car, then runs one frame so the car loads
        // its saved look.
        Host.LoadScene("1_gameUi");
        Car.Garage();
        var car = Car.Spawn();
        Host.Frame();
        return car;
    }

    /// <summary>
    /// Unity's Vector3 == already allows a tiny difference, so this checks for a practically exact
    /// match and prints both values when it fails.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual) => Assert.True(expected == actual, expected + " != " + actual);

    static readonly Color White = new Color32(0xEC, 0xEC, 0xEC, 255), Brown = new Color32(0x80, 0x65, 0x3D, 255);

    // Masks and skins wrap (skin 8's shape goes with it), colours set both garments, the saved choice comes back, a short save gives 0, online the owner's choice reaches B's copy, and each copy keeps its own blend shapes.
    [Fact]
    public void CharacterLookIsChosenSavedAndShared()
    {
        Dressed();
        var car = Garage();
        var c = car.GetComponent<CharacterCustomize>();
        Assert.Equal(("Mask0(Clone)", "Skin0", false, false, White), Look(car));
        // Eight steps forward then eight back return to skin 0.
        for (int i = 0; i < 16; i++) c.NextBackSkin(i < 8);
        Assert.Equal(0, c.CharacterMesh.GetBlendShapeWeight(1));
        // One step back from mask 0 and from skin 0 wraps to the last of each, mask 12 and skin
        // 10, because there are 13 masks and 11 skins.
        c.NextBackMask(false);
        c.NextBackSkin(false);
        Host.Frame();
        Assert.Equal(("Mask12(Clone)", "Skin10", false, true, White), Look(car));
        Assert.True(c.colorUi.activeSelf);
        // One step forward from the last of each wraps back to 0.
        c.NextBackMask(true);
        c.NextBackSkin(true);
        Host.Frame();
        Assert.Equal(("Mask0(Clone)", "Skin0", false, false, White), Look(car));
        Assert.False(c.colorUi.activeSelf);
        for (int i = 0; i < 3; i++) c.NextBackMask(true);
        c.NextBackSkin(false);
        c.NextBackSkin(false);
        c.ChangeThoobColor(3);
        Host.Frame();
        var chosen = ("Mask3(Clone)", "Skin10", true, false, Brown);
        Assert.Equal(chosen, Look(car));
        Assert.Equal(Brown, c.Halfdshdash.GetComponent<SkinnedMeshRenderer>().sharedMaterial.color);
        Assert.Equal(100, c.CharacterMesh.GetBlendShapeWeight(10));
        c.SaveCharacter();
        var saved = PlayerPrefs.GetString("CharacterCustomize");

        Assert.Equal(chosen, Look(Garage()));
        // A cut-off save string loads as the default look, not as an error.
        PlayerPrefs.SetString("CharacterCustomize", "{\"M");
        Assert.Equal(("Mask0(Clone)", "Skin0", false, false, White), Look(Garage()));

        PlayerPrefs.SetString("CharacterCustomize", saved);
        var (mine, copy, _, _) = Online();
        // 1.5 seconds gives the saved look time to be applied and sent to B's copy.
        Host.Run(1.5f);
        Assert.Equal(chosen, Look(mine));
        Assert.Equal(chosen, Look(copy));
        mine.GetComponent<CharacterCustomize>().CharacterMesh.SetBlendShapeWeight(7, 55);
        // Changing a blend shape on our car leaves the copy's blend shape at 0, because each copy
        // has its own SkinnedMeshRenderer.
        Assert.Equal(0, copy.GetComponent<CharacterCustomize>().CharacterMesh.GetBlendShapeWeight(7));
        Assert.Empty(Host.Exceptions);
    }

    // Offline: "xmx" gets out (physics on, car stopped, out-of-car buttons), back in within 3 units (engine on, driver's animator) with the
    // interior camera mode restored, not from farther.
    [Fact]
    public void OfflineTheCharacterGetsOutAndBackIn()
    {
        Host.LoadScene("3_T_mapCity");
        var cam = Car.City().gameObject;
        var car = Car.Spawn();
        var me = car.transform.Find("PlayerMe").gameObject;
        // The interior comes from CarTexts, and the character is expected to be parented to it
        // while seated.
        var inter = car.GetComponent<CarTexts>().inter;
        var (cm, rcc, body) = (car.GetComponent<CharacterManager>(), car.GetComponent<RCCCarControllerV2>(), me.GetComponent<Rigidbody>());
        var cams = cam.GetComponent<RCCCamManager>();
        var buttons = rcc.UIButtons;
        Host.Frame();
        Assert.Same(inter.transform, me.transform.parent);
        Assert.True(rcc.canControl && body.isKinematic && inter.GetComponent<InteriorScript>().IsMyCar);
        // A non-default camera mode, set so the test can check that it survives getting out and
        // back in.
        cams.cameraChangeCount = 3;

        Xmx();
        Assert.False(cm.InCar);
        Assert.Null(me.transform.parent);
        // The exit point for a car at the origin.
        Near(new Vector3(-1.3f, 2, 0), me.transform.position);
        Assert.True(!body.isKinematic && body.detectCollisions && me.GetComponent<CapsuleCollider>().enabled && me.GetComponent<UserControlThirdPerson>().enabled);
        Assert.True(!rcc.canControl && !rcc.engineRunning);
        Assert.True(buttons.OutCarButtons.All(b => b.activeSelf) && buttons.InCarButtons.All(b => !b.activeSelf));
        Assert.True(!cam.activeSelf && cams.characterCamera.gameObject.activeSelf);
        Assert.Equal("Walk", me.transform.Find("test").GetComponent<Animator>().runtimeAnimatorController.name);

        Xmx();
        Assert.True(cm.InCar && body.isKinematic && rcc.canControl && rcc.engineRunning && cam.activeSelf);
        Assert.Equal("Driver", me.transform.Find("test").GetComponent<Animator>().runtimeAnimatorController.name);
        Assert.Same(inter.transform, me.transform.parent);
        // The camera mode set before getting out is back, and the car camera targets the car
        // again.
        Assert.Equal(3, cams.cameraChangeCount);
        Assert.Same(car.transform, cams.target);
        Assert.True(buttons.InCarButtons.All(b => b.activeSelf) && buttons.OutCarButtons.All(b => !b.activeSelf));

        Xmx();
        // 3.5 units from the car's origin, beyond the 3-unit reach this test covers, so the press
        // below leaves the character on foot.
        me.transform.position = new Vector3(3.5f, 0, 0);
        Xmx();
        Assert.False(cm.InCar);
        Assert.True(!body.isKinematic && !cam.activeSelf && buttons.OutCarButtons.All(b => b.activeSelf));
        Assert.Empty(Host.Exceptions);
    }

    // Online after the start has put everyone on foot: B's own RPCs reach its car (out, and back in if asked), then we press "xmx" facing it.
    static (CharacterManager cm, CharacterManager copy, GameObject theirs, PhotonPlayer b) Ride(bool theirDriverIn)
    {
        Car.Prefab();
        var (mine, copy, theirs, b) = Online(true);
        var their = theirs.GetComponent<CharacterManager>();
        // 3.5 seconds lets the start phase put every character on foot before B's RPCs are sent.
        Host.Run(3.5f);
        Host.Send(their, "EnterExitRPCother", 0);
        // The RPC is sent again with the car's own viewID, this time to put B's driver back in.
        if (theirDriverIn) Host.Send(their, "EnterExitRPCother", theirs.GetComponent<PhotonView>().viewID);
        var cm = mine.GetComponent<CharacterManager>();
        // With no rotation our character faces +z, straight at B's car 5 units ahead; the box's
        // rear face at z -2.2 is 2.8 away, within reach.
        cm.CharacterController.transform.position = new Vector3(10, 0, -5);
        Xmx();
        return (cm, copy.GetComponent<CharacterManager>(), theirs, b);
    }

    // Online: a ray hit on B's car seats us as passenger (B's copy follows), B's seated driver is posed, and leaving frees the seat;
    // a car farther than 3 units is not entered; back in our own car its engine runs, on B's copy too.
    [Fact]
    public void OnlineTheCharacterRidesInAnotherPlayersCar()
    {
        var (cm, copy, theirs, _) = Ride(true);
        var (me, input) = (cm.CharacterController.transform, cm.CharacterController.GetComponent<CharacterInput>());
        var theirInter = theirs.GetComponent<CarTexts>().inter;
        var inter = theirInter.GetComponent<InteriorScript>();
        var seats = inter.DetaCh.raw;
        Assert.True(cm.InCar && !cm.IsMyCar);
        // We take seat 0, the first seat in the interior's list.
        Assert.Same(seats[0].PlayerPos, me.parent);
        Assert.False(seats[0].IsEmpty);
        // B's interior is shown and our interior camera is on; SyncPos is off while we are seated.
        Assert.True(theirInter.activeSelf && input.InteriorCam.activeSelf && !input.SyncPos);
        Assert.Equal("InCar", me.Find("test").GetComponent<Animator>().runtimeAnimatorController.name);
        Assert.True(copy.InCar && !copy.IsMyCar);
        // B's copy of our character is seated in one of the same seats.
        Assert.Contains(seats, s => s.PlayerPos == copy.CharacterController.transform.parent);
        Host.Frame();
        var driverIk = theirs.GetComponent<CharacterManager>().CharIk.solver;
        Near(inter.LeftHand.position, driverIk.leftHandEffector.position);
        // B's driver is posed: left hand on the interior's LeftHand point, right foot at full
        // weight, left shoulder rotation at half weight.
        Assert.Equal((1f, 0.5f), (driverIk.rightFootEffector.positionWeight, driverIk.leftShoulderEffector.rotationWeight));

        Xmx();
        Assert.False(cm.InCar);
        Assert.False(copy.InCar);
        Assert.Null(me.parent);
        Assert.True(seats.All(s => s.IsEmpty));
        Assert.False(theirInter.activeSelf);

        // z -20 puts B's car's rear face 17.8 units away, so this press enters nothing.
        me.position = new Vector3(10, 0, -20);
        Xmx();
        Assert.False(cm.InCar);
        // At (0, 0, -4) we face our own car's rear face at z -2.2, 1.8 away, so this press puts us
        // back in our own car.
        me.position = new Vector3(0, 0, -4);
        Xmx();
        Assert.True(cm.InCar && cm.IsMyCar && copy.InCar);
        Assert.True(cm.GetComponent<RCCCarControllerV2>().engineRunning && copy.GetComponent<RCCCarControllerV2>().engineRunning);
        Assert.Empty(Host.Exceptions);
    }

    // Owner leaving: the passenger of the leaving player's car gets out, and the leaving player's walking character goes.
    [Fact]
    public void WhenTheDriverLeavesThePassengerGetsOutAndTheirCharacterGoes()
    {
        var (cm, _, theirs, b) = Ride(false);
        var theirMe = theirs.GetComponent<CharacterManager>().CharacterController;
        Assert.True(cm.InCar);
        // B leaves the room; one frame later their car and character are gone, and Unity's == null
        // reports destroyed objects as null.
        PhotonNetwork.RemovePlayer(b);
        Host.Frame();
        Assert.False(cm.InCar);
        Assert.Null(cm.CharacterController.transform.parent);
        Assert.True(theirs == null && theirMe == null);
        Assert.Empty(Host.Exceptions);
    }

    // CharacterAnimationThirdPersonIK: on foot, effector offsets are added only when the character stands on a slope.
    [Fact]
    public void UpperBodyLeansOnlyOnASlope()
    {
        Host.LoadScene("3_T_mapCity");
        Car.City();
        var car = Car.Spawn();
        var me = car.transform.Find("PlayerMe");
        var test = me.Find("test");
        var ik = test.GetComponent<FullBodyBipedIK>().solver;
        // A stand-up spine bone 1.5 units above "test"; all five upper-body effectors are pointed
        // at it, so their offsets can be compared with one lean vector.
        var spine = new GameObject("Spine").transform;
        spine.SetParent(test, false);
        spine.localPosition = new Vector3(0, 1.5f, 0);
        foreach (var e in new[] { ik.bodyEffector, ik.leftShoulderEffector, ik.rightShoulderEffector, ik.leftHandEffector, ik.rightHandEffector }) e.bone = spine;
        Host.Frame();
        // The character gets out and stands level, so the offset stays zero.
        Xmx();
        Host.Frame();
        Assert.Equal(Vector3.zero, ik.bodyEffector.positionOffset);

        // A 10-degree roll about z tilts the character.
        me.rotation = Quaternion.Euler(0, 0, 10);
        Host.Frame();
        var v = spine.position - test.position;
        // The shift that would bring test.up back to world up, applied to the spine offset; at 1.5
        // units and 10 degrees it is about 2 × 1.5 × sin 5° ≈ 0.26, hence the check above 0.2.
        var lean = Quaternion.FromToRotation(test.up, Vector3.up) * v - v;
        Assert.True(lean.magnitude > 0.2f);
        // The body gets a tenth of the lean and the left shoulder a fifth, while the thighs get
        // none.
        Near(lean * 0.1f, ik.bodyEffector.positionOffset);
        Near(lean * 0.2f, ik.leftShoulderEffector.positionOffset);
        Assert.Equal(Vector3.zero, ik.leftThighEffector.positionOffset);
        Assert.Empty(Host.Exceptions);
    }
}
