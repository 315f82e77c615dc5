/*
 * Strange signal that carries a PlayFab RemoveFriendResult to its listeners.
 */
using PlayFab.ClientModels;
using strange.extensions.signal.impl;

public class RemoveFriendResponseSignal
	: Signal<RemoveFriendResult>
{}
