/*
 * Strange signal that carries a PlayFab AddFriendResult to its listeners.
 */
using PlayFab.ClientModels;
using strange.extensions.signal.impl;

public class AddFriendResponseSignal
	: Signal<AddFriendResult>
{}
