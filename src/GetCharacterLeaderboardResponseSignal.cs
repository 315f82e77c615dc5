/*
 * Strange signal that carries a GetCharacterLeaderboardResult to its listeners.
 */
using PlayFab.ClientModels;
using strange.extensions.signal.impl;

public class GetCharacterLeaderboardResponseSignal
	: Signal<GetCharacterLeaderboardResult>
{}
