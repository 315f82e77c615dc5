/*
 * Strange signal that carries a PlayFab GetTitleNewsResult to its listeners.
 */
using PlayFab.ClientModels;
using strange.extensions.signal.impl;

public class GetTitleNewsResponseSignal
	: Signal<GetTitleNewsResult>
{}
