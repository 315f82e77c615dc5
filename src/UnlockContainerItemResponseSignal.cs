/*
 * Strange signal that carries an UnlockContainerItemResult to its listeners.
 */
using PlayFab.ClientModels;
using strange.extensions.signal.impl;

public class UnlockContainerItemResponseSignal
	: Signal<UnlockContainerItemResult>
{}
