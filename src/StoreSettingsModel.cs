/*
 * Serializable data model for the legacy store: PlayFab catalog and title data keys, a purchase
 * type, and two caches. LoadStoreCommand fills PrimaryCatalog keyed by item id and StoreLookup
 * keyed by store id, and StoreContextPlugin binds one instance for all contexts.
 */
using System.Collections.Generic;

using PlayFab.ClientModels;
using UnityEngine;

[System.Serializable]
[System.Obsolete("Depreciated, use TopBarContext and the Store classes contained there")]
public class StoreSettingsModel
{
    public StorePurchaseTypes StorePurchaseType;

    // Public properties
    public string PrimaryCatalogKey;
    public string TitleDataStoresKey;
    public string RealMoneyKey;
    public string VirtualCurrencyKey;

    // Type-specific values
    public string TitleDataStoresKeyWebGL = "StoreKeysWebGL";

    // Cached local objects
    public Dictionary<string, CatalogItem> PrimaryCatalog = new Dictionary<string, CatalogItem>();
    public Dictionary<string, List<StoreItem>> StoreLookup = new Dictionary<string, List<StoreItem>>();
}
