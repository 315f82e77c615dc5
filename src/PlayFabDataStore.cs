using System;
using System.Collections.Generic;
using PlayFab.ClientModels;
using UnityEngine;
using Zalvelix.Extensions.ResettablePromise;

/// <summary>
/// The signed-in player's PlayFab session and the data loaded after login, shared by every context.
/// </summary>
public class PlayFabDataStore : MonoBehaviour
{
    public string TitleId;
    public string PlayFabId;
    public string SessionTicket;
    public DateTime SessionExpires;
    public string DeviceId;
    public string UserName;
    public LoginLinkType LinkType;
    public PlatformTypes Platform;
    public bool IsInternetReachable;

    public string FBAccessToken;
    public string KongAuthTicket;
    public string KongregateId;
    public string SteamTicket;
    public string GoogleTicket;
    public string GooglePublisherId;
    public string GameCenterPlayerId;

    public int ObnerexBalance;
    public Dictionary<string, string> TitleData = new Dictionary<string, string>();
    public Dictionary<string, UserDataRecord> UserData;
    public Dictionary<string, int> UserStatistics = new Dictionary<string, int>();
    public Dictionary<string, int> VirtualCurrency;
    public Dictionary<string, ItemInstance> UserInventory = new Dictionary<string, ItemInstance>();
    public Dictionary<string, Dictionary<string, CatalogItem>> Catalog = new Dictionary<string, Dictionary<string, CatalogItem>>();
    public List<string> PlayerTags;

    /// <summary>
    /// Resolved once the player is logged in and the player data has loaded.
    /// </summary>
    public ResettablePromise OnLoggedIn;
}
