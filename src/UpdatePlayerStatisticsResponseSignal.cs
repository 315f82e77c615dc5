/*
 * Strange signal that carries an UpdatePlayerStatisticsResult to its listeners.
 */
using PlayFab.ClientModels;
using strange.extensions.signal.impl;

public class UpdatePlayerStatisticsResponseSignal
	: Signal<UpdatePlayerStatisticsResult>
{}
