/*
 * Strange signal that carries a PlayFab GetPublisherDataResult to its listeners.
 */
using PlayFab.ClientModels;
using strange.extensions.signal.impl;

public class GetPublisherDataResponseSignal
	: Signal<GetPublisherDataResult>
{}
