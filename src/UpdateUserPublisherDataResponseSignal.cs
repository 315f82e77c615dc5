/*
 * Strange signal that carries publisher-data updates as an UpdateUserDataResult.
 */
using PlayFab.ClientModels;
using strange.extensions.signal.impl;

public class UpdateUserPublisherDataResponseSignal
	: Signal<UpdateUserDataResult>
{}
