/*
 * Signal carrying a leaderboard result and a flag to its listeners.
 */
using strange.extensions.signal.impl;
using PlayFab.ClientModels;

public class GetLeaderboardCompleteSignal : Signal<GetLeaderboardResult, bool>
{
    
}
