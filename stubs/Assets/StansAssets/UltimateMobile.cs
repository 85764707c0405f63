// Stand-in for Stan's Assets' Ultimate Mobile game services and sharing (UM_GameServiceManager and its singleton
// base, UM_PlayerTemplate, UM_ConnectionState, UM_ShareUtility, BaseIOSFeaturePreview): calls are recorded; the
// player is not connected until a test calls UM_GameServiceManager.ConnectPlayer(name).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SA.Common.Pattern
{
    public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        /// <summary>The one in the scene, made on first use.</summary>
        public static T Instance => FindObjectOfType<T>() ?? new GameObject(typeof(T).Name).AddComponent<T>();
    }
}

public enum UM_ConnectionState { UNDEFINED, CONNECTED }

public class UM_PlayerTemplate
{
    public string Name { get; set; }
}

public class UM_GameServiceManager : SA.Common.Pattern.Singleton<UM_GameServiceManager>
{
    /// <summary>The calls, in order: the method name and its arguments, space separated.</summary>
    public static List<string> Calls = new List<string>();
    public static event Action OnPlayerConnected;
    public static event Action OnPlayerDisconnected = delegate { };
    static UM_ConnectionState state;
    static UM_PlayerTemplate player;

    public UM_ConnectionState ConnectionSate => state;
    public UM_PlayerTemplate Player => player;

    public void Connect() => Calls.Add("Connect");
    public void ShowAchievementsUI() => Calls.Add("ShowAchievementsUI");
    public void ShowLeaderBoardsUI() => Calls.Add("ShowLeaderBoardsUI");
    public void SubmitScore(string LeaderboardId, long score, long context) => Calls.Add("SubmitScore " + LeaderboardId + " " + score + " " + context);
    public void UnlockAchievement(string id) => Calls.Add("UnlockAchievement " + id);

    /// <summary>A test's call: the game service signs the player in.</summary>
    public static void ConnectPlayer(string name)
    {
        state = UM_ConnectionState.CONNECTED;
        player = new UM_PlayerTemplate { Name = name };
        OnPlayerConnected?.Invoke();
    }
}

public static class UM_ShareUtility
{
    /// <summary>What was shared, in order; Image is null for a text share.</summary>
    public static List<(string Caption, string Message, Texture2D Image)> Shared = new List<(string, string, Texture2D)>();
    public static void ShareMedia(string caption, string message) => Shared.Add((caption, message, null));
    public static void ShareMedia(string caption, string message, Texture2D texture) => Shared.Add((caption, message, texture));
}

public class BaseIOSFeaturePreview : MonoBehaviour { }
