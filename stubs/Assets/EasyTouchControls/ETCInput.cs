// Stand-in for Easy Touch Controls' ETCInput: the touch controls' axes and buttons are what a host or test sets.
// A pressed button is down for the next frame only, as Input.PressKey.
using System.Collections.Generic;
using UnityEngine;

public static class ETCInput
{
    static Dictionary<string, float> axes = new Dictionary<string, float>();
    static Dictionary<string, int> pressed = new Dictionary<string, int>();

    public static void SetAxis(string axisName, float value) => axes[axisName] = value;
    public static void PressButton(string buttonName) => pressed[buttonName] = Time.frameCount + 1;

    public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0f;
    public static bool GetButtonDown(string buttonName) => pressed.TryGetValue(buttonName, out var f) && f == Time.frameCount;
}
