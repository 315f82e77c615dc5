/*
 * Strange signal that carries a GetUserStatisticsResult to its listeners.
 */
using PlayFab.ClientModels;
using strange.extensions.signal.impl;

public class GetUserStatisticsResponseSignal
	: Signal<GetUserStatisticsResult>
{}
