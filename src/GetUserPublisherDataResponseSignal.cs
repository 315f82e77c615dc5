/*
 * Strange signal that carries user publisher data as a GetUserDataResult.
 */
using PlayFab.ClientModels;
using strange.extensions.signal.impl;

public class GetUserPublisherDataResponseSignal
	: Signal<GetUserDataResult>
{}
