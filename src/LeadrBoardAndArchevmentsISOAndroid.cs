/*
 * Connects to the game service three seconds after the scene starts, then submits the stored best
 * score to one leaderboard and saves the player's name once a player is connected. The connection
 * handlers are attached to static events and also called directly when the service already reports
 * a connection. Two instance methods open the native leaderboard and achievement screens, and a
 * static helper unlocks achievements by id.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using SA.Common.Pattern;

public class LeadrBoardAndArchevmentsISOAndroid : BaseIOSFeaturePreview {
    public int hiScore = 100;
    string leaderBoardId = "LeadersFuckers";
    string Achevment_1 = "Ach1";
    string Achevment_2 = "Ach2";
    string Achevment_3 = "Ach3";
    string Achevment_4 = "Ach4";
    string Achevment_5 = "Ach5";

    IEnumerator Start()
    {
        yield return new WaitForSeconds(3f);


        // GetInt returns 0 when BestScore was never saved, so the default of 100 becomes 0 in that
        // case.
        hiScore = PlayerPrefs.GetInt("BestScore");
        UM_GameServiceManager.Instance.Connect();



        // Handlers are attached only after Connect is called.
        UM_GameServiceManager.OnPlayerConnected += OnPlayerConnected;
        UM_GameServiceManager.OnPlayerDisconnected += OnPlayerDisconnected;
    
    // Covers a connection that finished before the handlers were attached, which the event would
    // not report.
    if (UM_GameServiceManager.Instance.ConnectionSate == UM_ConnectionState.CONNECTED) {
            OnPlayerConnected();
    }
    }


    public void ShowLeadersFuckers()
    {
        UM_GameServiceManager.Instance.ShowLeaderBoardsUI();
    }
    public void ShowAchevments()
    {
        UM_GameServiceManager.Instance.ShowAchievementsUI();

    }

    public static void UnlockArchevments(string Arch)
    {


        UM_GameServiceManager.Instance.UnlockAchievement(Arch);
    }
    void OnPlayerConnected() {
        UM_GameServiceManager.Instance.SubmitScore(leaderBoardId, hiScore, 0L);
        Debug.Log(UM_GameServiceManager.Instance.Player.Name);
        // Kept in PlayerPrefs under playerName, so it persists between sessions.
        PlayerPrefs.SetString("playerName", UM_GameServiceManager.Instance.Player.Name);
    }

    void OnPlayerDisconnected() {
    }

    // The events are static, so a destroyed instance's handlers go with it.
    void OnDestroy() {
        UM_GameServiceManager.OnPlayerConnected -= OnPlayerConnected;
        UM_GameServiceManager.OnPlayerDisconnected -= OnPlayerDisconnected;
    }
}
