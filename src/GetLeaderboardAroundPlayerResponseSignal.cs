/*
 * Strange signal that carries a GetLeaderboardAroundPlayerResult to its listeners.
 */
using PlayFab.ClientModels;
using strange.extensions.signal.impl;

public class GetLeaderboardAroundPlayerResponseSignal
	: Signal<GetLeaderboardAroundPlayerResult>
{}
