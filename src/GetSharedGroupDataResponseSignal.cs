/*
 * Strange signal that carries a GetSharedGroupDataResult to its listeners.
 */
using PlayFab.ClientModels;
using strange.extensions.signal.impl;

public class GetSharedGroupDataResponseSignal
	: Signal<GetSharedGroupDataResult>
{}
