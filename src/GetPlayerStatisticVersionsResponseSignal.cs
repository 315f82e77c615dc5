/*
 * Strange signal that carries a GetPlayerStatisticVersionsResult to its listeners.
 */
using PlayFab.ClientModels;
using strange.extensions.signal.impl;

public class GetPlayerStatisticVersionsResponseSignal
	: Signal<GetPlayerStatisticVersionsResult>
{}
