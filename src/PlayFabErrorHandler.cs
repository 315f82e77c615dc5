using PlayFab;
using UnityEngine;

public static class PlayFabErrorHandler
{
    /// <summary>
    /// Logs a PlayFab call's error.
    /// </summary>
    public static void HandlePlayFabError(PlayFabError error)
    {
        Debug.LogError(error.GenerateErrorReport());
    }
}
