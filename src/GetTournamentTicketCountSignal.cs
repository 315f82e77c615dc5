/*
 * Declares parameterless ticket-count signals and a signal carrying a
 * ServerUpdatedLeaderboardMessage to leaderboard listeners.
 */
using strange.extensions.signal.impl;
using UnityEngine.Networking;

public class GetTournamentTicketCountSignal : Signal
{
}

public class GetTournamentTicketCountCompleteSignal : Signal
{
}

public class GetTournamentRunningInfo : Signal<ServerUpdatedLeaderboardMessage>
{

}
