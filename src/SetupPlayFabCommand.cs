/*
 * Sets PlayFab's global TitleId from PlayFabDataStore and makes its requests use the UnityWww web
 * request type.
 */
using strange.extensions.command.impl;
using PlayFab;

public class SetupPlayFabCommand : Command
{
    [Inject]
    public PlayFabDataStore PlayFabDataStore { get; set; }

    public override void Execute()
    {
        PlayFabSettings.TitleId = PlayFabDataStore.TitleId;

        PlayFabSettings.RequestType = WebRequestType.UnityWww;
    }
}
