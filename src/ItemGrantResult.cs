/*
 * Holds one item grant's outcome as plain properties with no behaviour: who received it (player
 * and character ids), whether the grant succeeded, and the granted item's instance, catalog, price
 * and bundle details.
 */
using System;
using System.Collections.Generic;
using PlayFab;
using PlayFab.Internal;
using PlayFab.ClientModels;
using PlayFab.Json;

public class ItemGrantResult
{
    public string PlayFabId { get; set; }
    public string CharacterId { get; set; }
    public bool Result { get; set; }
    public string ItemId { get; set; }
    public string ItemInstanceId { get; set; }
    public string ItemClass { get; set; }
    /// <summary>
    /// Nullable properties hold null when a value is absent, which keeps "no value" distinct from a
    /// default date or a zero count.
    /// </summary>
    public DateTime? PurchaseDate { get; set; }
    public DateTime? Expiration { get; set; }
    public int? RemainingUses { get; set; }
    public int? UsesIncrementedBy { get; set; }
    public string Annotation { get; set; }
    public string CatalogVersion { get; set; }
    public string BundleParent { get; set; }
    public string DisplayName { get; set; }
    public string UnitCurrency { get; set; }
    public uint UnitPrice { get; set; }
    public List<string> BundleContents { get; set; }
    public Dictionary<string, string> CustomData { get; set; }
}
