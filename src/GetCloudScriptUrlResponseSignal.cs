/*
 * Strange signal that carries a PlayFab GetCloudScriptUrlResult to its listeners.
 */
using PlayFab.ClientModels;
using strange.extensions.signal.impl;

public class GetCloudScriptUrlResponseSignal
	: Signal<GetCloudScriptUrlResult>
{}
