/*
 * Drives the garage wheel menu against a spawned car and checks that rims, track, sizes, textures
 * and camber reach its wheels and colliders. The test also checks that a saved set comes back on a
 * city car, and that each police car keeps its own saved wheel string. Garage adds MenuRimManager
 * to the garage car and gives it sliders whose ranges clamp the values set later. Spawn waits half
 * a second so the new car finishes its setup before its CarTexts is read. Wheels holds the
 * expected final state, and both the garage and city checks share it.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class WheelTests : GameTest
{
    /// <summary>
    /// Min is assigned before max, and both come from the tuple.
    /// </summary>
    static Slider S(string name, float min, float max) { var s = new GameObject(name).AddComponent<Slider>(); (s.minValue, s.maxValue) = (min, max); return s; }

    static MenuRimManager Garage()
    {
        Host.LoadScene("1_gameUi");
        var rims = Car.Garage().gameObject.AddComponent<MenuRimManager>();
        (rims.FrontWheelsSwap, rims.WheelsWidth, rims.RimsSize, rims.TireSize, rims.wheelsCamper) =
            (S("Track", -1.2f, -0.6f), S("Width", 155, 335), S("RimSize", 13, 22), S("Profile", 25, 80), S("Camber", -10, 10));
        return rims;
    }

    static CarTexts Spawn(string carName = Car.Name)
    {
        var car = Car.Spawn(carName);
        Host.Run(0.5f);
        return car.GetComponent<CarTexts>();
    }

    static float[] Radii(CarTexts t) => t.WheelsColliders.Select(c => c.GetComponent<WheelCollider>().radius).ToArray();

    // Rims, track, sizes, textures and camber as set in MenuChangesTheWheelsAndASaveComesBack.
    static void Wheels(CarTexts t)
    {
        Assert.Equal(new[] { "Rim_3(Clone)", "Rim_3(Clone)", "Rim_30(Clone)", "Rim_30(Clone)" }, t.TireSizex.Select(w => w.rim.name));
        // The front track of ±1 comes from FrontWheelsSwap at -1, and the rear ±0.9 from -0.9.
        Assert.Equal(new[] { -1f, 1f, -0.9f, 0.9f }, t.WheelsColliders.Select(c => c.transform.localPosition.x));
        Assert.Equal(new[] { 255, 255, 255, 255 }, t.TireSizex.Select(w => w.width));
        Assert.Equal(new[] { 18, 18, 17, 17 }, t.TireSizex.Select(w => w.rimsize));
        Assert.Equal(new[] { 45, 45, 35, 35 }, t.TireSizex.Select(w => w.profile));
        // 0.343 equals 18 / 2 inches at 0.0254 m plus 255 mm at 45 %; 0.305 is the same with 17
        // and 35.
        Assert.Equal(0.343f, t.TireSizex[1].radiusOfTire, 3);
        Assert.Equal(0.305f, t.TireSizex[3].radiusOfTire, 3);
        // 0.255 equals the 255 mm width divided by 1000.
        Assert.Equal(0.255f, t.TireSizex[0].model1.transform.localScale.x, 3);
        Assert.All(t.SlidTire, r => Assert.Equal("Tire_2", r.sharedMaterial.mainTexture.name));
        Assert.All(t.Disks, r => Assert.Equal("brake_3", r.sharedMaterial.mainTexture.name));
        Assert.All(t.RimMesh, r => Assert.Same(t.RimMaterial, r.sharedMaterial));
        Assert.Equal(4f, t.GetComponent<RCCCarControllerV2>().CamberValue);
    }

    // After a car switch, the garage's rim buttons and sliders change all/front/rear wheels and colliders of the car shown; a saved set
    // comes back on a city car, and saving and loading it again keeps the colliders' size.
    [Fact]
    public void MenuChangesTheWheelsAndASaveComesBack()
    {
        var rims = Garage();
        Spawn();
        rims.ChangeRim(true);
        // The first car is replaced here, so all later changes must reach this second car.
        var texts = Spawn();
        // Modes 0, 1 and 2 pick all, front or rear wheels for the rim and slider changes that
        // follow.
        rims.SetWheelsChange(0);
        rims.ChangeRim(true);
        Assert.All(texts.TireSizex, w => Assert.Equal("Rim_2(Clone)", w.rim.name));
        rims.WheelsWidth.value = 255;
        rims.SetWheelsChange(1);
        rims.ChangeRim(true);
        rims.FrontWheelsSwap.value = -1f;
        rims.RimsSize.value = 18;
        rims.SetWheelsChange(2);
        rims.ChangeRim(false);
        rims.ChangeRim(false);
        rims.FrontWheelsSwap.value = -0.9f;
        rims.TireSize.value = 35;
        rims.wheelsCamper.value = 4;
        rims.ChangeTireTexture();
        rims.ChangeDiskTexture();
        rims.ChangeDiskTexture();
        Wheels(texts);
        // Radii are rounded to three decimals because collider radii are floats.
        Assert.Equal(new[] { 0.343f, 0.343f, 0.305f, 0.305f }, Radii(texts).Select(r => Mathf.Round(r * 1000) / 1000));
        Assert.Equal(2f, PlayerPrefs.GetFloat("CarRim"));
        rims.saveWeels();

        Host.LoadScene("3_T_mapCity");
        Car.City();
        texts = Spawn();
        Host.Run(1.5f);
        Wheels(texts);
        // On the city car, each collider radius is 0.009 below its tire radius, and a
        // serialize-and-deserialize round trip keeps that value.
        Assert.Equal(new[] { 0.334f, 0.334f, 0.296f, 0.296f }, Radii(texts).Select(r => Mathf.Round(r * 1000) / 1000));
        texts.serializWheelsDeta();
        texts.DeserializWheels();
        Assert.Equal(new[] { 0.334f, 0.334f, 0.296f, 0.296f }, Radii(texts).Select(r => Mathf.Round(r * 1000) / 1000));
        Assert.Empty(Host.Exceptions);
    }

    // Police default: a police car keeps its own saved wheels when the other police car has none; one with none gets DwheelDeta.
    [Fact]
    public void APoliceCarKeepsItsOwnSavedWheels()
    {
        Garage();
        Car.Prefab("Ford_police");
        Car.Prefab("FJ_Police");
        // If the pattern is missing, Replace leaves the string unchanged and the check on rim size
        // 19 fails.
        string mine = Car.Wheels.Replace("\"FrontRearrimsize\":{\"x\":17,\"y\":17}", "\"FrontRearrimsize\":{\"x\":19,\"y\":19}");
        PlayerPrefs.SetString("Ford_policeWheels", mine);
        var ford = Spawn("Ford_police");
        // Spawning must not overwrite the Ford's existing saved string.
        Assert.Equal(mine, PlayerPrefs.GetString("Ford_policeWheels"));
        Assert.All(ford.TireSizex, w => Assert.Equal(19, w.rimsize));
        Car.Spawn("FJ_Police");
        // FJ_Police had no saved string, so after spawning its key holds Car.Wheels.
        Assert.Equal(Car.Wheels, PlayerPrefs.GetString("FJ_PoliceWheels"));
    }
}
