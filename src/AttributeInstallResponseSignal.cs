/*
 * Strange signal that carries a PlayFab AttributeInstallResult to its listeners.
 */
using PlayFab.ClientModels;
using strange.extensions.signal.impl;

public class AttributeInstallResponseSignal
	: Signal<AttributeInstallResult>
{}
