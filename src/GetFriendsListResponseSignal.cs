/*
 * Strange signal that carries a PlayFab GetFriendsListResult to its listeners.
 */
using PlayFab.ClientModels;
using strange.extensions.signal.impl;

public class GetFriendsListResponseSignal
	: Signal<GetFriendsListResult>
{}
