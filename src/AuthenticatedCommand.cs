/*
 * Copies the player id and session ticket from the injected login result into the shared data
 * store, then resolves the store's logged-in promise so anything waiting on it can continue.
 */
using PlayFab.ClientModels;
using PlayFab.MultiplayerModels;
using strange.extensions.command.impl;
using UnityEngine;

[System.Obsolete("This command should no longer be getting called")]
public class AuthenticatedCommand : Command
{
    [Inject]
    public LoginResult LoginResult { get; set; }


    [Inject]
    public PlayFabDataStore PlayFabDataStore { get; set; }

    public override void Execute()
    {
        Debug.LogError("AuthenticatedCommand");

        PlayFabDataStore.PlayFabId = LoginResult.PlayFabId;

        PlayFabDataStore.SessionTicket = LoginResult.SessionTicket;

        PlayFabDataStore.OnLoggedIn.Promise.Resolve();
    }


}
