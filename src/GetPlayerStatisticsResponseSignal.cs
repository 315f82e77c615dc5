/*
 * Strange signal that carries a GetPlayerStatisticsResult to its listeners.
 */
using PlayFab.ClientModels;
using strange.extensions.signal.impl;

public class GetPlayerStatisticsResponseSignal
	: Signal<GetPlayerStatisticsResult>
{}
