/*
 * Strange signal that carries a GrantCharacterToUserResult to its listeners.
 */
using PlayFab.ClientModels;
using strange.extensions.signal.impl;

public class GrantCharacterToUserResponseSignal
	: Signal<GrantCharacterToUserResult>
{}
