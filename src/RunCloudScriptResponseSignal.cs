/*
 * Strange signal that carries a PlayFab RunCloudScriptResult to its listeners.
 */
using PlayFab.ClientModels;
using strange.extensions.signal.impl;

public class RunCloudScriptResponseSignal
	: Signal<RunCloudScriptResult>
{}
