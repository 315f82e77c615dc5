/*
 * Declares two parameterless signals; GetTournamentScheduleCommand dispatches
 * GetScheduleCompleteSingal once schedule events are built.
 */
using strange.extensions.signal.impl;
using PlayFab;
using PlayFab.ClientModels;

public class GetScheduleSignal : Signal
{

}

public class GetScheduleCompleteSingal : Signal
{
}
