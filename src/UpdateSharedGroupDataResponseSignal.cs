/*
 * Strange signal that carries an UpdateSharedGroupDataResult to its listeners.
 */
using PlayFab.ClientModels;
using strange.extensions.signal.impl;

public class UpdateSharedGroupDataResponseSignal
	: Signal<UpdateSharedGroupDataResult>
{}
