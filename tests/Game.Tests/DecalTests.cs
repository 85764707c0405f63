/*
 * Tests the car's decals in the garage and the city: placing, editing, saving and restoring them,
 * handing a decal between the finger and the edit controls, bumpers with their plates, and
 * clearing a removed decal. Garage loads the garage scene with its camera at (0, 1, -6), looking
 * at a car at the origin. Touch presses and releases one finger at a screen x. Because the car's
 * box has its rear face at z -2.2, a placed decal lands at z -2.2, or 2.2 in front of wherever the
 * car stands, which the position checks rely on.
 */
using System.Linq;
using ch.sycoforge.Decal;
using Dalbedor.DecalSystem;
using Dalbedor.DecalSystem.Example;
using UnityEngine;
using Xunit;

public class DecalTests : GameTest
{
    static DecalCarManager Garage(out MainMenuScript menu)
    {
        Host.LoadScene("1_gameUi");
        menu = Car.Garage();
        Camera.main.transform.position = new Vector3(0, 1, -6);
        var car = Car.Spawn();
        // 1.5 seconds lets the car load its saved decals, bumpers and plates before the test edits
        // them.
        Host.Run(1.5f);
        return car.GetComponent<DecalCarManager>();
    }

    static void Touch(DecalCarManager decals, float x)
    {
        decals.StartDecal(true);
        // Each touch is at screen row 360, and one frame is run between press and release.
        Input.mousePosition = new Vector3(x, 360);
        Host.Frame();
        decals.StartDecal(false);
    }

    static void Near(Vector3 expected, Vector3 actual) => Assert.True((expected - actual).magnitude < 1e-3f, expected + " != " + actual);

    /// <summary>
    /// Local transform, colour and image index of one projector; two sets of projectors count as
    /// equal when these match.
    /// </summary>
    static (Vector3, Quaternion, Vector3, Color, int) Look(DS_DecalProjector p) =>
        (p.transform.localPosition, p.transform.localRotation, p.transform.localScale, p.vertexColor, p.uv1RectangleIndex);

    // Decals placed under the finger, rotated, scaled, flipped, recoloured, re-imaged and removed in the garage are saved, loaded again
    // (nothing saved changes nothing; each load starts at the first decal) and restored elsewhere.
    [Fact]
    public void GarageDecalsAreSavedAndRestoredOnTheCar()
    {
        var decals = Garage(out var menu);
        var updater = decals.DecalRunTime;
        updater.SetProjector(0);
        Touch(decals, 640);
        decals.RotateDecals(90);
        updater.ScaleWidth(2);
        updater.ScaleHight(3);
        // Width 2 with FlipX gives a local scale x of -2, as checked below.
        decals.FlipX();
        updater.ChaneDecalImage(5);
        menu.decalPicker.sliderR.value = 0.6f;
        menu.decalPicker.currentColor = new Color(0, 1, 1);
        updater.SetProjector(1);
        updater.ChaneDecalImage(7);
        decals.FlipY();
        // The removed decal's image index becomes 13.
        decals.RemoveDecals(2);
        var p = updater.a_Projector[0];
        Near(new Vector3(0, 1, -2.2f), p.transform.position);
        Assert.True(Quaternion.Euler(0, 90, 0) == p.transform.rotation);
        Assert.Equal((new Vector3(-2, 1, 3), new Color(0, 1, 1), 5), (p.transform.localScale, p.vertexColor, p.uv1RectangleIndex));
        Assert.Equal((new Vector3(1, 1, -1), 13), (updater.a_Projector[1].transform.localScale, updater.a_Projector[2].uv1RectangleIndex));
        Assert.Equal(0.6f, updater.GetComponent<DS_Decals>().CurrentMaterial.GetFloat("_Glossiness"));
        var saved = updater.a_Projector.Select(Look).ToArray();
        // No decals have been saved yet, so this load leaves the edits as they are.
        decals.LoadDecals();
        Assert.Equal(saved, updater.a_Projector.Select(Look));
        decals.SaveDecals();
        decals.LoadDecals();
        updater.ChaneDecalImage(9);
        // The load after the image change brings back the saved state, so every load starts over
        // at the first decal.
        decals.LoadDecals();
        Assert.Equal(saved, updater.a_Projector.Select(Look));

        Host.LoadScene("3_T_mapCity");
        Car.City();
        var road = new GameObject("RoadDecal");
        road.SetActive(false);
        // The road decal starts as baked.
        road.AddComponent<EasyDecal>().Baked = true;
        road.AddComponent<DecalUpdate>();
        road.SetActive(true);
        var car = Car.Spawn(position: new Vector3(10, 0, 5));
        Host.Frame();
        Assert.False(road.GetComponent<EasyDecal>().Baked);
        Host.Run(0.5f);
        Assert.True(road.GetComponent<EasyDecal>().Baked);
        updater = car.GetComponent<DecalCarManager>().DecalRunTime;
        Assert.Equal(saved, updater.a_Projector.Select(Look));
        // A car spawned at z 5 puts its decal at 5 − 2.2 = 2.8, the same face as in the garage.
        Near(new Vector3(10, 1, 2.8f), updater.a_Projector[0].transform.position);
        Assert.Equal(updater.a_Projector, updater.GetComponent<DS_Decals>().ShownMesh.Projectors.Select(w => w.projector));

        Garage(out _);
        var slots = Camera.main.GetComponent<MenuDecalManagers>();
        // Slots show the saved images; the removed decal's slot has no sprite, and the untouched
        // last projector shows Decal0.
        Assert.Equal(new[] { "Decal5", "Decal7", null, "Decal0" }, slots.StecersSlots.Select(s => s.sprite?.name));
        Assert.Empty(Host.Exceptions);
    }

    // Modes: a turned decal keeps its turn while moved; edit and scale modes hold it still; StopScale frees it after a second.
    [Fact]
    public void ModesHandTheDecalBetweenFingerAndControls()
    {
        var decals = Garage(out _);
        var updater = decals.DecalRunTime;
        var p = updater.a_Projector[0];
        Touch(decals, 640);
        decals.RotateDecals(90);
        decals.EnableMove();
        Touch(decals, 700);
        // A touch at x 700 moves the decal to x 0.3657 while it keeps the 90-degree turn.
        Near(new Vector3(0.3657f, 1, -2.2f), p.transform.position);
        Assert.True(Quaternion.Euler(0, 90, 0) == p.transform.rotation);
        decals.RotateDecals(120);
        Assert.True(Quaternion.Euler(0, 120, 0) == p.transform.rotation);

        decals.editMode();
        decals.EnableMove();
        Input.mousePosition = new Vector3(640, 360);
        Host.Frame();
        // In edit mode the decal stays put even with the finger back at x 640.
        Near(new Vector3(0.3657f, 1, -2.2f), p.transform.position);
        decals.StopEditMode();
        Host.Frame();
        // After StopEditMode the decal follows the finger to x 0 and keeps its 120-degree turn.
        Near(new Vector3(0, 1, -2.2f), p.transform.position);
        Assert.True(Quaternion.Euler(0, 120, 0) == p.transform.rotation);

        Input.mousePosition = new Vector3(700, 360);
        updater.ScaleStart();
        ETCInput.SetAxis("Horizontalxmx", 1);
        ETCInput.SetAxis("Verticalxmx", -1);
        // Drives the scale from the two axes with 250 steps, giving a scale of (1.5, 1, 0.5).
        for (int i = 0; i < 250; i++) updater.ScaleHightxmx();
        updater.StopScale();
        // At 0.9 seconds after StopScale the decal is still held in place; after a further 0.2
        // seconds it follows the finger at x 700.
        Host.Run(0.9f);
        Near(new Vector3(0, 1, -2.2f), p.transform.position);
        Near(new Vector3(1.5f, 1, 0.5f), p.transform.localScale);
        Host.Run(0.2f);
        Near(new Vector3(0.3657f, 1, -2.2f), p.transform.position);
    }

    // Bumpers: DesableFT / DesableRT toggle the bumper with its plate and keep its code (2 off, 4 on); loading code 0 (never pressed) changes nothing.
    [Fact]
    public void BumpersToggleWithTheirPlatesAndKeepTheirCode()
    {
        var decals = Garage(out _);
        var texts = decals.GetComponent<CarTexts>();
        // Each plate's root is the grandparent of its CharAR text, and that root is what is hidden
        // with the bumper.
        GameObject front = texts.FrontCarCharAR.transform.parent.parent.gameObject, rear = texts.rearCarCharAR.transform.parent.parent.gameObject;
        decals.DesableFT();
        decals.DesableRT();
        // One press turns the front bumper off (code 2); two presses turn the rear bumper off and
        // back on (code 4).
        decals.DesableRT();
        Assert.Equal((2f, 4f), (decals.FrontBumper, decals.RearBumper));
        Assert.Equal((false, false, true, true), (decals.FT.activeSelf, front.activeSelf, decals.RT.activeSelf, rear.activeSelf));
        // Code 0 leaves the front bumper off, and code 2 turns the rear bumper and its plate off.
        decals.LoadFrontBump(0);
        decals.LoadRearBump(2);
        Assert.Equal((false, false, false, false), (decals.FT.activeSelf, front.activeSelf, decals.RT.activeSelf, rear.activeSelf));
    }

    // Removal: a removed decal stays in the mesh as index 13; selecting it again gives a fresh sticker (0), others keep theirs.
    [Fact]
    public void SelectingARemovedDecalClearsIt()
    {
        var updater = Garage(out _).DecalRunTime;
        updater.SetProjector(3);
        updater.ChaneDecalImage(6);
        updater.RemoveDecals(1);
        // The removed projector is still listed among the shown mesh's projectors.
        Assert.Contains(updater.a_Projector[1], updater.GetComponent<DS_Decals>().ShownMesh.Projectors.Select(w => w.projector));
        updater.SetProjector(1);
        // Selecting the removed projector resets its image to 0 and makes it the default
        // projector, while projector 3 keeps image 6.
        Assert.Equal((0, updater.a_Projector[1]), (updater.a_Projector[1].uv1RectangleIndex, updater.Defult_Projector));
        updater.SetProjector(3);
        Assert.Equal(6, updater.a_Projector[3].uv1RectangleIndex);
    }
}
