/*
 * Strange signal that carries an UnlockContainerItemResult for container instances.
 */
using PlayFab.ClientModels;
using strange.extensions.signal.impl;

public class UnlockContainerInstanceResponseSignal
	: Signal<UnlockContainerItemResult>
{}
