/*
 * Strange signal that carries a GetCharacterStatisticsResult to its listeners.
 */
using PlayFab.ClientModels;
using strange.extensions.signal.impl;

public class GetCharacterStatisticsResponseSignal
	: Signal<GetCharacterStatisticsResult>
{}
