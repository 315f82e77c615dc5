/*
 * Strange signal that carries a PlayFab GameServerRegionsResult to its listeners.
 */
using PlayFab.ClientModels;
using strange.extensions.signal.impl;

public class GetGameServerRegionsResponseSignal
	: Signal<GameServerRegionsResult>
{}
