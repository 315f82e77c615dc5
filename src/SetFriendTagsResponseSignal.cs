/*
 * Strange signal that carries a PlayFab SetFriendTagsResult to its listeners.
 */
using PlayFab.ClientModels;
using strange.extensions.signal.impl;

public class SetFriendTagsResponseSignal
	: Signal<SetFriendTagsResult>
{}
