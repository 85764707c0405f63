/// <summary>The local car's saved rim number and balloon-tyre flag, set by ColorPickerTester when it loads.</summary>
public static class LinkWheels
{
    public static float RimNumber;
    public static float IsBalon;
}
