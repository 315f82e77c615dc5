/*
 * Strange signal that carries a PlayFab GetCatalogItemsResult to its listeners.
 */
using PlayFab.ClientModels;
using strange.extensions.signal.impl;

public class GetCatalogItemsResponseSignal
	: Signal<GetCatalogItemsResult>
{}
