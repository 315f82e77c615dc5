/*
 * Strange signal that carries a GetLeaderboardAroundCurrentUserResult to its listeners.
 */
using PlayFab.ClientModels;
using strange.extensions.signal.impl;

public class GetLeaderboardAroundCurrentUserResponseSignal
	: Signal<GetLeaderboardAroundCurrentUserResult>
{}
