/*
 * Declares the legacy store signals and two commands that act on them. ShowStoreCommand asks for
 * the "StorePanel" window through ShowWindowSignal. LoadStoreCommand chains PlayFab calls. It
 * caches the catalog for PrimaryCatalogKey into StoreSettingsModel.PrimaryCatalog, reads a list of
 * store ids from the title data entry under TitleDataStoresKey, then requests each store and saves
 * its items in StoreLookup. All three callbacks share the injected StoreSettingsModel.
 * StoreLoadedSignal is dispatched once every requested store has answered.
 */
using System;
using System.Collections.Generic;
using Zalvelix.AudioServices;
using PlayFab;
using PlayFab.ClientModels;
using PlayFab.Json;
using strange.extensions.command.impl;
using UnityEngine;

[Obsolete("Depreciated, use TopBarContext and the Store classes contained there")]
public class ShowStoreSignal : strange.extensions.signal.impl.Signal{}

[Obsolete("Depreciated, use TopBarContext and the Store classes contained there")]
public class StoreStartPurchaseSignal : strange.extensions.signal.impl.Signal<string>{}

[Obsolete("Depreciated, use TopBarContext and the Store classes contained there")]
public class StorePurchaseSuccess : strange.extensions.signal.impl.Signal<string, float>{}

[Obsolete("Depreciated, use TopBarContext and the Store classes contained there")]
public class StorePurchaseSuccessCurrency : strange.extensions.signal.impl.Signal<string, float, int>{}

[Obsolete("Depreciated, use TopBarContext and the Store classes contained there")]
public class StorePurchaseFailed : strange.extensions.signal.impl.Signal<string>{}

[Obsolete("Depreciated, use TopBarContext and the Store classes contained there")]
public class LoadStoreSignal : strange.extensions.signal.impl.Signal{}

[Obsolete("Depreciated, use TopBarContext and the Store classes contained there")]
public class StoreLoadedSignal : strange.extensions.signal.impl.Signal {}

[Obsolete("Depreciated, use TopBarContext and the Store classes contained there")]
public class ShowStoreCommand : Command
{
    [Inject] public ShowWindowSignal ShowWindowSignal { get; set; }

    public override void Execute()
    {
        ShowWindowSignal.Dispatch("StorePanel");
    }
}

[Obsolete("Depreciated, use TopBarContext and the Store classes contained there")]
public class LoadStoreCommand : Command
{
    [Inject] public StoreSettingsModel StoreSettings { get; set; }
    [Inject] public StoreLoadedSignal StoreLoadedSignal { get; set; }

    private int storeQueryCount;
    private List<String> storesToFetch = new List<string>();

    public override void Execute()
    {
        // The work finishes in later callbacks, so the command is retained here and released only
        // in OnAddStoreItems after the last store arrives.
        Retain();

        PlayFabClientAPI.GetCatalogItems(new GetCatalogItemsRequest() {CatalogVersion = StoreSettings.PrimaryCatalogKey}, OnGetCatalogData, PlayFabErrorHandler.HandlePlayFabError);
    }

    private void OnGetCatalogData (GetCatalogItemsResult catalogItemsResult)
    {
        // Add each item to the local properties
        foreach (CatalogItem item in catalogItemsResult.Catalog)
        {
            // Items already cached by ItemId are skipped, so a second load neither throws on
            // Dictionary.Add nor replaces the first copy.
            if (!StoreSettings.PrimaryCatalog.ContainsKey(item.ItemId))
            {
                StoreSettings.PrimaryCatalog.Add(item.ItemId, item);
            }
        }

        string titleDataStoresKey = StoreSettings.TitleDataStoresKey;

        //Load store keys
       PlayFabClientAPI.GetTitleData(new GetTitleDataRequest() {Keys = new List<string>() {titleDataStoresKey}}, OnGetTitleDataStoreKey, PlayFabErrorHandler.HandlePlayFabError);

    }

    private void OnGetTitleDataStoreKey(GetTitleDataResult titleDataResult)
    {
        string storeKeysKey = StoreSettings.TitleDataStoresKey;
        // The title data must hold this key with a JSON array of store ids; for example
        // ["main","offers"] yields two GetStoreItems requests below.
        storesToFetch = JsonWrapper.DeserializeObject<List<String>>(titleDataResult.Data[storeKeysKey]);
        // Reset before the requests go out, because responses are counted as they arrive, in any
        // order.
        storeQueryCount = 0;
        for (int i = 0; i < storesToFetch.Count; i++)
        {
            string key = storesToFetch[i];
            GetStoreItemsRequest getStoreReq = new GetStoreItemsRequest()
            {
                CatalogVersion = StoreSettings.PrimaryCatalogKey,
                StoreId = key
            };
            PlayFabClientAPI.GetStoreItems(getStoreReq, OnAddStoreItems, PlayFabErrorHandler.HandlePlayFabError);
        }
    }

    private void OnAddStoreItems (GetStoreItemsResult storeItemsResult)
    {
        // One callback serves every store, so the store id is read back from the request carried
        // on the result.
        var req = (GetStoreItemsRequest)storeItemsResult.Request;
        StoreSettings.StoreLookup[req.StoreId] = storeItemsResult.Store;

        storeQueryCount++;
        // With three store ids, the third response to arrive makes the count 3, releases the
        // command and signals that the store is loaded.
        if (storesToFetch.Count == storeQueryCount)
        {
            Release();
            StoreLoadedSignal.Dispatch();
        }
    }
}
