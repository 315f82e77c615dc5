/*
 * Strange signal that carries a PlayFab ConsumeItemResult to its listeners.
 */
using PlayFab.ClientModels;
using strange.extensions.signal.impl;

public class ConsumeItemResponseSignal
	: Signal<ConsumeItemResult>
{}
