/*
 * Strange signal that carries an UpdateCharacterDataResult to its listeners.
 */
using PlayFab.ClientModels;
using strange.extensions.signal.impl;

public class UpdateCharacterDataResponseSignal
	: Signal<UpdateCharacterDataResult>
{}
