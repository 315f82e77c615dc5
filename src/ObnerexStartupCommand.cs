/*
 * Command that retains itself and releases in the same Execute call, so it finishes synchronously.
 */
using strange.extensions.command.impl;
using RSG;
using PlayFab.ClientModels;
using PlayFab;
using Obnerex;

public class ObnerexStartupCommand : Command
{
    [Inject]
    public PlayFabDataStore PlayFabDataStore { get; set; }
    

    public override void Execute()
    {
        Retain();
        

       Release();
    }
}
