/*
 * Strange signal that carries a PlayFab CreateSharedGroupResult to its listeners.
 */
using PlayFab.ClientModels;
using strange.extensions.signal.impl;

public class CreateSharedGroupResponseSignal
	: Signal<CreateSharedGroupResult>
{}
