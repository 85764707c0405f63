/*
 * Static wrappers that pass an achievement name straight to
 * LeadrBoardAndArchevmentsISOAndroid.UnlockArchevments.
 */
using UnityEngine;

public class ArchevmentsOnlinexmx : MonoBehaviour
{
    public static void UnLockArchevments(string ArtchevmentName, int Money)
    {
        LeadrBoardAndArchevmentsISOAndroid.UnlockArchevments(ArtchevmentName);
    }
    /// <summary>
    /// Same forwarding as UnLockArchevments, so both methods unlock identically.
    /// </summary>
    public static void UnLockArchevmentsIos(string ArtchevmentName, int Money)
    {
        LeadrBoardAndArchevmentsISOAndroid.UnlockArchevments(ArtchevmentName);
    }

}
