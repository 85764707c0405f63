// Stand-in for Everyplay's gameplay recording: the calls are recorded; nothing is captured or shown.
using System.Collections.Generic;

public static class Everyplay
{
    /// <summary>The calls, in order, by method name.</summary>
    public static List<string> Calls = new List<string>();
    public static void StartRecording() => Calls.Add("StartRecording");
    public static void StopRecording() => Calls.Add("StopRecording");
    public static void PauseRecording() => Calls.Add("PauseRecording");
    public static void ResumeRecording() => Calls.Add("ResumeRecording");
    public static void PlayLastRecording() => Calls.Add("PlayLastRecording");
    public static void ShowSharingModal() => Calls.Add("ShowSharingModal");
}
