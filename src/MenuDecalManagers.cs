using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The garage's decal menu, on the main camera of "1_gameUi": a sticker slot per decal projector,
/// showing the sticker that slot holds.
/// </summary>
public class MenuDecalManagers : MonoBehaviour
{
    public Image[] StecersSlots;
    /// <summary>The stickers by decal atlas index.</summary>
    public Sprite[] DecalImages;

    /// <summary>Shows a loaded decal's sticker in its slot; index 13 (a removed decal) shows none.</summary>
    public void InetDecalStecersMenu(int slot, int decalImage)
    {
        StecersSlots[slot].sprite = decalImage == 13 ? null : DecalImages[decalImage];
    }

    /// <summary>Eight hex digits RRGGBBAA without '#': "80653DFF" is (128, 101, 61, 255).</summary>
    public static Color HexToColor(string hex)
    {
        byte r = byte.Parse(hex.Substring(0, 2), NumberStyles.HexNumber);
        byte g = byte.Parse(hex.Substring(2, 2), NumberStyles.HexNumber);
        byte b = byte.Parse(hex.Substring(4, 2), NumberStyles.HexNumber);
        byte a = byte.Parse(hex.Substring(6, 2), NumberStyles.HexNumber);
        return new Color32(r, g, b, a);
    }
}
