/*
 * Strange signal that carries a GetContentDownloadUrlResult to its listeners.
 */
using PlayFab.ClientModels;
using strange.extensions.signal.impl;

public class GetContentDownloadUrlResponseSignal
	: Signal<GetContentDownloadUrlResult>
{}
