/*
 * Strange signal that carries read-only user data as a GetUserDataResult.
 */
using PlayFab.ClientModels;
using strange.extensions.signal.impl;

public class GetUserReadOnlyDataResponseSignal
	: Signal<GetUserDataResult>
{}
