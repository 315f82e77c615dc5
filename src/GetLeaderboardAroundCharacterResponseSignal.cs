/*
 * Strange signal that carries a GetLeaderboardAroundCharacterResult to its listeners.
 */
using PlayFab.ClientModels;
using strange.extensions.signal.impl;

public class GetLeaderboardAroundCharacterResponseSignal
	: Signal<GetLeaderboardAroundCharacterResult>
{}
