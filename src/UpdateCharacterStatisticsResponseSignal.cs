/*
 * Strange signal that carries an UpdateCharacterStatisticsResult to its listeners.
 */
using PlayFab.ClientModels;
using strange.extensions.signal.impl;

public class UpdateCharacterStatisticsResponseSignal
	: Signal<UpdateCharacterStatisticsResult>
{}
