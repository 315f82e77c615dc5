/*
 * Strange signal that carries a ListUsersCharactersResult to its listeners.
 */
using PlayFab.ClientModels;
using strange.extensions.signal.impl;

public class GetAllUsersCharactersResponseSignal
	: Signal<ListUsersCharactersResult>
{}
