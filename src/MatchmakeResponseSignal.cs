/*
 * Strange signal that carries a PlayFab MatchmakeResult to its listeners.
 */
using PlayFab.ClientModels;
using strange.extensions.signal.impl;

public class MatchmakeResponseSignal
	: Signal<MatchmakeResult>
{}
