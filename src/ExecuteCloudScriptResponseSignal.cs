/*
 * Strange signal that carries a PlayFab ExecuteCloudScriptResult to its listeners.
 */
using PlayFab.ClientModels;
using strange.extensions.signal.impl;

public class ExecuteCloudScriptResponseSignal
	: Signal<ExecuteCloudScriptResult>
{}
