/*
 * Strange signal that carries a GetLeaderboardForUsersCharactersResult to its listeners.
 */
using PlayFab.ClientModels;
using strange.extensions.signal.impl;

public class GetLeaderboardForUserCharactersResponseSignal
	: Signal<GetLeaderboardForUsersCharactersResult>
{}
