/*
 * Strange signal that carries an UpdateUserStatisticsResult to its listeners.
 */
using PlayFab.ClientModels;
using strange.extensions.signal.impl;

public class UpdateUserStatisticsResponseSignal
	: Signal<UpdateUserStatisticsResult>
{}
