/*
 * Strange signal that carries an AddSharedGroupMembersResult to its listeners.
 */
using PlayFab.ClientModels;
using strange.extensions.signal.impl;

public class AddSharedGroupMembersResponseSignal
	: Signal<AddSharedGroupMembersResult>
{}
