/*
 * Strange signal that carries a PlayFab StartGameResult to its listeners.
 */
using PlayFab.ClientModels;
using strange.extensions.signal.impl;

public class StartGameResponseSignal
	: Signal<StartGameResult>
{}
