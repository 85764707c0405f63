/*
 * Builds a tuning panel in code on top of a loaded scene and checks four things: slider edits
 * reach the car's wheel colliders and controller, named tunings are saved, listed, chosen and
 * deleted, and a city car later loads the chosen tuning. Scene links each slider to the
 * CarHandling field of the same name, to its "Text" label and to its "Fun" handler by reflection.
 * The order of the Sliders array therefore decides which value each slider gets. Set writes slider
 * k as (k + 1) * scale, and Tuned expects those same multiples, so all three must stay in step.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

public class TuningTests : GameTest
{
    static readonly string[] Sliders = { "FwExtremumSlip", "FwExtremumValue", "FStiffness", "RwExtremumSlip", "RwExtremumValue", "RStiffness",
        "DriftPwoer", "motorTorque", "SuspensionDamper", "SuspensionSpring", "Antiroll" };

    /// <summary>
    /// The false argument keeps local layout, so the child takes the panel's space instead of
    /// keeping a world position.
    /// </summary>
    static GameObject Child(GameObject parent, string name)
    {
        var go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent.transform, false);
        return go;
    }

    // The tuning panel: CarHandling's sliders wired to their handlers, and in the garage CarTuningMenu's list; then the car.
    static CarHandling Scene(string scene, out CarTuningMenu menu)
    {
        Host.LoadScene(scene);
        bool garage = scene == "1_gameUi";
        // In the garage, a new RCCCarChange goes on the garage car; elsewhere, the one from
        // Car.City is used.
        var change = garage ? Car.Garage().gameObject.AddComponent<RCCCarChange>() : Car.City();
        var panel = new GameObject("Tuning", typeof(RectTransform));
        // The panel stays inactive while it is being wired, so CarHandling's Awake and OnEnable
        // run only once every field is set.
        panel.SetActive(false);
        var h = panel.AddComponent<CarHandling>();
        (h.RCCCarChang, h.TuningButtons, h.CarTuningName) = (change, Child(panel, "TuningButtons"), Child(panel, "Name").AddComponent<InputField>());
        h.TuningButtons.SetActive(false);
        foreach (var n in Sliders)
        {
            var s = Child(panel, n).AddComponent<Slider>();
            // Slider's default range is 0 to 1, which would clamp test values such as 11 * 2 = 22.
            s.maxValue = 100000;
            // CreateDelegate throws unless CarHandling has a float method named after the slider
            // plus "Fun", so a renamed slider fails here.
            s.onValueChanged.AddListener((UnityAction<float>)Delegate.CreateDelegate(typeof(UnityAction<float>), h, n + "Fun"));
            typeof(CarHandling).GetField(n).SetValue(h, s);
            typeof(CarHandling).GetField(n + "Text").SetValue(h, Child(panel, n + "Text").AddComponent<Text>());
        }
        menu = null;
        if (garage)
        {
            var button = new GameObject("TuneButton", typeof(RectTransform));
            // The template button stays inactive and is registered under "TuneButton", where
            // CarTuningMenu can clone it into the List child.
            button.SetActive(false);
            button.AddComponent<Image>();
            button.AddComponent<Button>();
            button.AddComponent<HandlingButton>();
            Child(button, "Text").AddComponent<Text>();
            Resources.Register("TuneButton", button);
            menu = panel.AddComponent<CarTuningMenu>();
            (menu.ParingObject, menu.buton) = (Child(panel, "List"), button);
        }
        panel.SetActive(true);
        // The car is spawned only after the panel is active.
        Car.Spawn();
        return h;
    }

    static HandlingButton[] List(CarTuningMenu menu) => menu.ParingObject.GetComponentsInChildren<HandlingButton>();

    static Slider[] Of(CarHandling h) => Sliders.Select(n => (Slider)typeof(CarHandling).GetField(n).GetValue(h)).ToArray();

    // Slider k at (k + 1) * scale, as the player sets them.
    static void Set(CarHandling h, float scale)
    {
        var s = Of(h);
        for (int k = 0; k < s.Length; k++) s[k].value = (k + 1) * scale;
    }

    static void Tuned(RCCCarControllerV2 rcc, float scale)
    {
        // Colliders take sliders 1 to 6, 9 and 10 in array order; with scale 2, SuspensionDamper
        // (index 8) must read 18.
        Assert.All(rcc.allWheelColliders, w => Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, 9, 10 }.Select(k => k * scale), new[] { w.forwardFriction.extremumSlip,
            w.forwardFriction.extremumValue, w.forwardFriction.stiffness, w.sidewaysFriction.extremumSlip, w.sidewaysFriction.extremumValue,
            w.sidewaysFriction.stiffness, w.suspensionSpring.damper, w.suspensionSpring.spring }));
        // DriftPwoer, motorTorque and Antiroll sit at indices 6, 7 and 10, so they must read 7, 8
        // and 11 times scale.
        Assert.Equal((7 * scale, 8 * scale, 11 * scale), (rcc.DriftPwoer, rcc.engineTorque, rcc.antiRoll));
    }

    // Sliders tune the garage car; tunings saved under names are listed; picking one makes the next car load it; deleting removes it.
    [Fact]
    public void SavedTuningsAreListedChosenLoadedAndDeleted()
    {
        PlayerPrefs.SetInt("IsTuningMood", 1);
        var h = Scene("1_gameUi", out var menu);
        Host.Run(3.5f);
        Assert.True(h.TuningButtons.activeSelf);
        Set(h, 1.5f);
        Tuned(h.RCCCarController, 1.5f);
        // The first slider at 1 * 1.5 is shown as "1.5".
        Assert.Equal("1.5", h.FwExtremumSlipText.text);
        h.CarTuningName.text = "Drift";
        h.SaveCarHandling();
        Set(h, 2);
        h.CarTuningName.text = "Grip";
        h.SaveCarHandling();

        // After a reload, the last applied values (scale 2) come back on both the car and the
        // sliders.
        h = Scene("1_gameUi", out menu);
        Host.Run(3.5f);
        Tuned(h.RCCCarController, 2);
        Assert.Equal(Enumerable.Range(1, 11).Select(k => k * 2f), Of(h).Select(x => x.value));
        var list = List(menu);
        Assert.Equal(new[] { "Drift", "Grip" }, list.Select(b => b.TuningRealName));
        Assert.Equal(new[] { "Drift", "Grip" }, list.Select(b => b.transform.Find("Text").GetComponent<Text>().text));
        Assert.All(list, b => Assert.Same(menu, b.carTuningMenu));
        // Green marks the selected tuning; here that is "Grip", the one saved last.
        Assert.Equal(new[] { Color.white, Color.green }, list.Select(b => b.GetComponent<Image>().color));
        list[0].GetComponent<Button>().onClick.Invoke();
        list[0].ChooseTuning();
        Assert.Equal(new[] { Color.green, Color.white }, list.Select(b => b.GetComponent<Image>().color));
        list[1].DeleteTuning();
        // Destroy takes effect at the end of the frame, so the list is read again only after one
        // frame.
        Host.Frame();
        list = List(menu);
        Assert.Equal(new[] { "Drift" }, list.Select(b => b.TuningRealName));
        Assert.Equal(Color.green, list[0].GetComponent<Image>().color);
        Assert.Equal(new[] { "Drift" }, new DecalSaveLoad.DecalSaveData().LoadCarHandling().Keys);

        PlayerPrefs.SetInt("IsTuningMood", 0);
        // Tuning mode is off, so the city car loads the chosen "Drift" values at scale 1.5 and the
        // buttons stay hidden.
        h = Scene("3_T_mapCity", out _);
        Host.Run(3.5f);
        Assert.False(h.TuningButtons.activeSelf);
        Tuned(h.RCCCarController, 1.5f);
        Host.Run(2.1f);
        // Unity's overloaded == is true once the object is destroyed, which Assert.Null would not
        // detect.
        Assert.True(h == null);
        Assert.Empty(Host.Exceptions);
    }
}
