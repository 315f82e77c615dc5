/*
 * Strange signal that carries a PlayFab CurrentGamesResult to its listeners.
 */
using PlayFab.ClientModels;
using strange.extensions.signal.impl;

public class GetCurrentGamesResponseSignal
	: Signal<CurrentGamesResult>
{}
