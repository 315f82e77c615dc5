/*
 * Fetches the player's inventory and copies the "TK" virtual currency balance and the first
 * "TournementEntry" item into TournamentData, then dispatches the completion signal. AddOnce
 * detaches the handler after the first inventory reply, and Retain keeps the command alive until
 * then. Values missing from the reply leave the existing TournamentData values untouched.
 */
using strange.extensions.command.impl;
using PlayFab;
using PlayFab.ClientModels;

public class GetTournamentTicketCountCommand : Command
{
    [Inject]
    public GetUserInventorySignal GetUserInventory { get; set; }

    [Inject]
    public GetUserInventoryResponseSignal GetUserInventoryResponse { get; set; }

    [Inject]
    public TournamentData TournamentData { get; set; }

    [Inject]
    public GetTournamentTicketCountCompleteSignal GetTournamentTicketCountComplete { get; set; }

    public override void Execute()
    {
        Retain();
        GetUserInventoryResponse.AddOnce(OnGetuserInventory);
        GetUserInventory.Dispatch(new GetUserInventoryRequest());
    }

    void OnGetuserInventory(GetUserInventoryResult result)
    {
        if(result.VirtualCurrency.ContainsKey("TK"))
        {
            this.TournamentData.Tickets = result.VirtualCurrency["TK"];
        }

        // Find returns the first matching item instance, or null when the player holds none.
        ItemInstance ticket = result.Inventory.Find(i => i.ItemId == "TournementEntry");
        if (ticket != null)
        {
            this.TournamentData.EntryTicket = ticket;
        }
        Release();
        GetTournamentTicketCountComplete.Dispatch();
    }
}
