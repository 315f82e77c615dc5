/*
 * Strange signal that carries a RemoveSharedGroupMembersResult to its listeners.
 */
using PlayFab.ClientModels;
using strange.extensions.signal.impl;

public class RemoveSharedGroupMembersResponseSignal
	: Signal<RemoveSharedGroupMembersResult>
{}
