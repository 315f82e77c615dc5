/*
 * Strange signal that carries a PlayFab GetLeaderboardResult to its listeners.
 */
using PlayFab.ClientModels;
using strange.extensions.signal.impl;

public class GetLeaderboardResponseSignal
	: Signal<GetLeaderboardResult>
{}
