using UnityEngine;

public class ArchevmentsOnlinexmx : MonoBehaviour
{
    public static void UnLockArchevments(string ArtchevmentName, int Money)
    {
        LeadrBoardAndArchevmentsISOAndroid.UnlockArchevments(ArtchevmentName);
    }
    public static void UnLockArchevmentsIos(string TEST_ACHIEVEMENT_1_ID, int Money)
    {
        LeadrBoardAndArchevmentsISOAndroid.UnlockArchevments(TEST_ACHIEVEMENT_1_ID);
    }

}
