/*
 * Checks that the garage pickers and sliders paint and tune the car and that saved looks come
 * back, both in the garage and in the city. Spawn loads a scene, builds the garage menu for
 * "1_gameUi" or the city setup for any other scene, spawns the car and runs half a second so its
 * start-up loading has happened. Look holds the expected look from the first test, so the same
 * checks run on the live car and on the reloaded one. Saves go through PlayerPrefs, which carry
 * over between scene loads within a test.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PaintTests : GameTest
{
    static GameObject Spawn(string scene, out MainMenuScript menu)
    {
        Host.LoadScene(scene);
        // menu is null outside the garage, and the city setup is built instead.
        menu = scene == "1_gameUi" ? Car.Garage() : null;
        if (menu == null) Car.City();
        var car = Car.Spawn();
        Host.Run(0.5f);
        return car;
    }

    static HSVPicker Picker(GameObject o) => o.GetComponent<HSVPicker>();

    static float[] Suspensions(GameObject car) => car.GetComponent<RCCCarControllerV2>().allWheelColliders.Select(w => w.suspensionDistance).ToArray();

    /// <summary>
    /// Alpha is dropped, so only the RGB the tests set is compared.
    /// </summary>
    static void Rgb(Color expected, Color actual) => Assert.Equal(expected, new Color(actual.r, actual.g, actual.b));

    static Material Mat(GameObject o, int slot = 0) => o.GetComponent<MeshRenderer>().sharedMaterials[slot];

    // Checks the look set in PickersPaintTheCarAndASavedLookComesBack.
    static void Look(GameObject car)
    {
        var rcc = car.GetComponent<RCCCarControllerV2>();
        var paint = car.GetComponent<ColorPickerTester>();
        var texts = car.GetComponent<CarTexts>();
        Rgb(new Color(0.2f, 0.4f, 0.6f), Mat(paint.CarBodyMehs).color);
        // The body picker's sliderR sets the paint gloss: 0.7 is set, 0.7 is read.
        Assert.Equal(0.7f, Mat(paint.CarBodyMehs).GetFloat("_Glossiness"));
        Rgb(Color.blue, texts.RimMesh[0].sharedMaterial.color);
        // The rim picker's sliderR of 0.3 reaches the gloss of rim 3.
        Assert.Equal(0.3f, texts.RimMesh[3].sharedMaterial.GetFloat("_Glossiness"));
        Rgb(Color.red, texts.RearText.color);
        Rgb(Color.red, texts.FrontText.color);
        Rgb(Color.green, rcc.headLights[0].color);
        // The light colour reaches both the light and the mesh material of headLights[4].
        Rgb(Color.green, Mat(rcc.headLights[4].gameObject).color);
        // The glass colour lands on material slot 1 of the window body.
        Rgb(new Color(0, 1, 1), Mat(paint.CarWindwosBody, 1).color);
    }

    // Picker colours reach the car; SaveCarColor, SaveText and the wheels save (glass) restore the look on a fresh car.
    [Fact]
    public void PickersPaintTheCarAndASavedLookComesBack()
    {
        var car = Spawn("1_gameUi", out var menu);
        Picker(menu.CarColorPaker).sliderR.value = 0.7f;
        Picker(menu.CarColorPaker).currentColor = new Color(0.2f, 0.4f, 0.6f);
        Picker(menu.RimsPaker).sliderR.value = 0.3f;
        Picker(menu.RimsPaker).currentColor = Color.blue;
        Picker(menu.TextWindowsPicker).currentColor = Color.red;
        Picker(menu.LightColor).currentColor = Color.green;
        Picker(menu.GlassColorP).currentColor = new Color(0, 1, 1);
        var texts = car.GetComponent<CarTexts>();
        (texts.rearCarNumberAR.text, texts.rearCarNumberEN.text, texts.rearCarCharAR.text, texts.rearCarCharEN.text) = ("١٢٣", "123", "ا ب ج", "ABC");
        (texts.FrontText.text, texts.RearText.text) = ("FAST", "SLOW");
        (menu.FrontSus.value, menu.RearSus.value) = (0.35f, 0.15f);
        menu.GearToggle.isOn = true;
        menu.DriftSlider.value = 0.8f;
        // DesableFT hides the FT decal; after the reload it stays hidden while RT stays shown.
        car.GetComponent<DecalCarManager>().DesableFT();
        Host.Frame();
        Look(car);
        // FT shares the body material in slot 1, so repainting the body also repaints the decal.
        Assert.Same(Mat(car.GetComponent<ColorPickerTester>().CarBodyMehs), Mat(car.GetComponent<DecalCarManager>().FT, 1));

        car.GetComponent<ColorPickerTester>().SaveCarColor();
        car.GetComponent<ColorPickerTester>().SaveText();
        texts.serializWheelsDeta();
        // A fresh car in the city, where the saves have loaded after another second.
        car = Spawn("3_T_mapCity", out _);
        Host.Run(1f);
        Look(car);
        texts = car.GetComponent<CarTexts>();
        Assert.Equal(new[] { 0.35f, 0.35f, 0.15f, 0.15f }, Suspensions(car));
        // GearToggle on is saved as manual gears: automaticGear is false.
        Assert.False(car.GetComponent<RCCCarControllerV2>().automaticGear);
        Assert.False(car.GetComponent<DecalCarManager>().FT.activeSelf);
        Assert.False(texts.FrontCarCharAR.transform.parent.parent.gameObject.activeSelf);
        Assert.True(car.GetComponent<DecalCarManager>().RT.activeInHierarchy);
        // The rear plate texts are repeated on the front plate.
        Assert.Equal(new[] { "١٢٣", "123", "ا ب ج", "ABC", "١٢٣", "123", "ا ب ج", "ABC", "FAST", "SLOW" }, new[] { texts.rearCarNumberAR,
            texts.rearCarNumberEN, texts.rearCarCharAR, texts.rearCarCharEN, texts.FrontCarNumberAR, texts.FrontCarNumberEN, texts.FrontCarCharAR,
            texts.FrontCarCharEN, texts.FrontText, texts.RearText }.Select(t => t.text));

        Spawn("1_gameUi", out menu);
        // Back in the garage the controls show the saved values, including drift 0.8 and body
        // gloss 0.7.
        Assert.Equal((0.35f, 0.15f, true, 0.8f, 0.7f), (menu.FrontSus.value, menu.RearSus.value, menu.GearToggle.isOn, menu.DriftSlider.value,
            Picker(menu.CarColorPaker).sliderR.value));
        Assert.Empty(Host.Exceptions);
    }

    // Zero-suspension rule: a zero axle saves 0.25 for both, and a saved zero axle loads 0.25 on all four wheels.
    [Fact]
    public void ZeroSuspensionCountsAsUnset()
    {
        var car = Spawn("1_gameUi", out var menu);
        (menu.FrontSus.value, menu.RearSus.value) = (0.3f, 0);
        car.GetComponent<ColorPickerTester>().SaveCarColor();
        var saved = new SaveMyGameData.ColorSaveData().LoadsavedColore(Car.Name, false);
        Assert.Equal((0.25f, 0.25f), (saved.FontSus, saved.RearSus));

        // A save with front 0 and rear 0.3 loads as 0.25 on all four wheels.
        new SaveMyGameData.ColorSaveData().saveColore(Car.Name, Color.red, 0, 0.5f, 0.5f, Color.white, 0.5f, 0, 0.3f, 0, 0, 4, 4);
        car = Spawn("3_T_mapCity", out _);
        Assert.Equal(new[] { 0.25f, 0.25f, 0.25f, 0.25f }, Suspensions(car));
    }

    // No save: the garage shows the default suspension, a white rim and rim 0.
    [Fact]
    public void WithoutASaveTheGarageShowsDefaults()
    {
        // A stale CarRim of 7 is reset to 0 when there is no save.
        PlayerPrefs.SetFloat("CarRim", 7);
        var car = Spawn("1_gameUi", out var menu);
        Assert.Equal((0.25f, 0.25f, 0f), (menu.FrontSus.value, menu.RearSus.value, PlayerPrefs.GetFloat("CarRim")));
        Rgb(Color.white, car.GetComponent<CarTexts>().RimMaterial.color);
    }
}
