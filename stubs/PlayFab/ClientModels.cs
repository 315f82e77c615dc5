// Stand-in for PlayFab.ClientModels (the PlayFab SDK's request/result models), with the members the game reads and sets.
using System;
using System.Collections.Generic;
using PlayFab.SharedModels;

namespace PlayFab.ClientModels
{
    /// <summary>
    /// PlayFab's Region enum holds several more regions; only USCentral exists here.
    /// </summary>
    public enum Region { USCentral }

    // Accounts and login
    public class GetPlayerCombinedInfoRequestParams
    {
        /// <summary>
        /// The SDK's class has more flags, such as GetCharacterList, GetUserReadOnlyData and
        /// GetPlayerProfile, which this one lacks.
        /// </summary>
        public bool GetUserAccountInfo, GetUserInventory, GetUserVirtualCurrency, GetUserData, GetTitleData, GetPlayerStatistics;
    }
    public class GetPlayerCombinedInfoResultPayload
    {
        public UserAccountInfo AccountInfo;
        /// <summary>
        /// These three start as empty collections here; in the SDK every field of this payload
        /// starts null, as the stub's other fields do.
        /// </summary>
        public List<CharacterInventory> CharacterInventories = new List<CharacterInventory>();
        public List<CharacterResult> CharacterList = new List<CharacterResult>();
        public List<StatisticValue> PlayerStatistics;
        public Dictionary<string, string> TitleData;
        public Dictionary<string, UserDataRecord> UserData, UserReadOnlyData;
        public uint UserDataVersion, UserReadOnlyDataVersion;
        public List<ItemInstance> UserInventory;
        public Dictionary<string, int> UserVirtualCurrency;
        public Dictionary<string, VirtualCurrencyRechargeTime> UserVirtualCurrencyRechargeTimes = new Dictionary<string, VirtualCurrencyRechargeTime>();
    }
    /// <summary>
    /// These are empty here, unlike the SDK, where they carry fields such as CharacterId.
    /// </summary>
    public class CharacterInventory { }
    public class CharacterResult { }
    public class VirtualCurrencyRechargeTime { }
    /// <summary>
    /// The SDK's StatisticValue also has a Version, which is absent here.
    /// </summary>
    public class StatisticValue { public string StatisticName; public int Value; }
    public class UserAccountInfo { public string PlayFabId, Username; public UserTitleInfo TitleInfo; }
    public class UserTitleInfo { public string DisplayName; }

    /// <summary>
    /// No such base class exists in the SDK, where each login request declares these fields itself
    /// and derives from PlayFabRequestCommon; no request class here derives from it.
    /// </summary>
    public abstract class LoginRequestBase { public string TitleId; public bool? CreateAccount; public GetPlayerCombinedInfoRequestParams InfoRequestParameters; }
    public class LoginWithCustomIDRequest : LoginRequestBase { public string CustomId; }
    public class LoginWithAndroidDeviceIDRequest : LoginRequestBase { public string AndroidDeviceId, AndroidDevice, OS; }
    public class LoginWithIOSDeviceIDRequest : LoginRequestBase { public string DeviceId, DeviceModel, OS; }
    public class LoginWithEmailAddressRequest : LoginRequestBase { public string Email, Password; }
    public class LoginWithPlayFabRequest : LoginRequestBase { public string Username, Password; }
    public class LoginWithFacebookRequest : LoginRequestBase { public string AccessToken; }
    public class LoginWithGoogleAccountRequest : LoginRequestBase { public string AccessToken, PublisherId; }
    public class LoginWithGameCenterRequest : LoginRequestBase { public string PlayerId; }
    public class LoginWithSteamRequest : LoginRequestBase { public string SteamTicket; }
    public class LoginWithKongregateRequest : LoginRequestBase { public string AuthTicket, KongregateId; }
    public class LoginResult : PlayFabResultCommon
    {
        /// <summary>
        /// The SDK's LoginResult also carries NewlyCreated and LastLoginTime, which are absent
        /// here.
        /// </summary>
        public string PlayFabId, SessionTicket; public GetPlayerCombinedInfoResultPayload InfoResultPayload;
    }
    public class RegisterPlayFabUserRequest { public string TitleId, Username, Email, Password, DisplayName; public GetPlayerCombinedInfoRequestParams InfoRequestParameters; }
    public class RegisterPlayFabUserResult : PlayFabResultCommon { public string PlayFabId, SessionTicket; }
    public class AddUsernamePasswordRequest { public string Email, Username, Password; }
    public class AddUsernamePasswordResult : PlayFabResultCommon { }

    /// <summary>
    /// PlayFab's link requests also have a ForceLink flag, which none of these do.
    /// </summary>
    public class LinkCustomIDRequest { public string CustomId; }
    public class LinkFacebookAccountRequest { public string AccessToken; }
    public class LinkGoogleAccountRequest { public string AccessToken; }
    public class LinkGameCenterAccountRequest { public string GameCenterId; }
    public class LinkSteamAccountRequest { public string SteamTicket; }
    public class LinkKongregateAccountRequest { public string AuthTicket, KongregateId; }
    public class UnlinkCustomIDRequest { public string CustomId; }
    public class UnlinkAndroidDeviceIDRequest { public string AndroidDeviceId; }
    public class LinkCustomIDResult : PlayFabResultCommon { }
    public class LinkFacebookAccountResult : PlayFabResultCommon { }
    public class LinkGoogleAccountResult : PlayFabResultCommon { }
    public class LinkGameCenterAccountResult : PlayFabResultCommon { }
    public class LinkSteamAccountResult : PlayFabResultCommon { }
    public class LinkKongregateAccountResult : PlayFabResultCommon { }
    public class UnlinkCustomIDResult : PlayFabResultCommon { }
    public class UnlinkAndroidDeviceIDResult : PlayFabResultCommon { }

    /// <summary>
    /// The SDK's request carries a PhotonApplicationId, which is absent here.
    /// </summary>
    public class GetPhotonAuthenticationTokenRequest { }
    public class GetPhotonAuthenticationTokenResult : PlayFabResultCommon { public string PhotonCustomAuthenticationToken; }
    public class GetAccountInfoRequest { public string PlayFabId; }
    public class GetAccountInfoResult : PlayFabResultCommon { public UserAccountInfo AccountInfo; }
    public class UpdateUserTitleDisplayNameRequest { public string DisplayName; }
    public class UpdateUserTitleDisplayNameResult : PlayFabResultCommon { }
    public class GetPlayerTagsRequest { public string PlayFabId; }
    public class GetPlayerTagsResult : PlayFabResultCommon { public List<string> Tags; }
    public class GetPlayerCombinedInfoRequest { public string PlayFabId; public GetPlayerCombinedInfoRequestParams InfoRequestParameters; }
    public class GetPlayerCombinedInfoResult : PlayFabResultCommon { public GetPlayerCombinedInfoResultPayload InfoResultPayload; }

    // Data and statistics
    public class GetTitleDataRequest { public List<string> Keys; }
    public class GetTitleDataResult : PlayFabResultCommon { public Dictionary<string, string> Data; }
    /// <summary>
    /// The SDK's record also has a Permission, which is absent here.
    /// </summary>
    public class UserDataRecord { public string Value; public DateTime LastUpdated; }
    public class GetUserDataRequest { public List<string> Keys; public string PlayFabId; }
    public class GetUserDataResult : PlayFabResultCommon { public Dictionary<string, UserDataRecord> Data; }
    /// <summary>
    /// The SDK's request also takes KeysToRemove and a Permission; here only Data can be sent.
    /// </summary>
    public class UpdateUserDataRequest { public Dictionary<string, string> Data; }
    public class UpdateUserDataResult : PlayFabResultCommon { }
    public class GetUserStatisticsRequest { }
    public class GetUserStatisticsResult : PlayFabResultCommon { public Dictionary<string, int> UserStatistics; }
    public class UpdatePlayerStatisticsRequest { public List<StatisticUpdate> Statistics; }
    public class StatisticUpdate { public string StatisticName; public int Value; }
    public class PlayerLeaderboardEntry { public string PlayFabId, DisplayName; public int Position, StatValue; }
    public class GetLeaderboardRequest { public string StatisticName; public int StartPosition; public int? MaxResultsCount; }
    public class GetLeaderboardResult : PlayFabResultCommon
    {
        public List<PlayerLeaderboardEntry> Leaderboard;
        /// <summary>
        /// This typed Request is one the SDK's result lacks. It casts the base Request, so a
        /// different request type stored there throws InvalidCastException, while null gives null.
        /// </summary>
        public new GetLeaderboardRequest Request { get => (GetLeaderboardRequest)base.Request; set => base.Request = value; }
    }
    public class GetLeaderboardAroundCurrentUserRequest { public string StatisticName; public int? MaxResultsCount; }
    public class GetLeaderboardAroundCurrentUserResult : PlayFabResultCommon
    {
        public List<PlayerLeaderboardEntry> Leaderboard;
        public new GetLeaderboardAroundCurrentUserRequest Request { get => (GetLeaderboardAroundCurrentUserRequest)base.Request; set => base.Request = value; }
    }

    // Economy
    public class ItemInstance
    {
        public string ItemId, ItemInstanceId, ItemClass, Annotation, CatalogVersion, BundleParent, DisplayName, UnitCurrency;
        public DateTime? PurchaseDate, Expiration;
        public int? RemainingUses, UsesIncrementedBy;
        public uint UnitPrice;
        public List<string> BundleContents;
        public Dictionary<string, string> CustomData;
    }
    public class CatalogItem
    {
        public string ItemId, ItemClass, CatalogVersion, DisplayName, CustomData, ItemImageUrl;
        public List<string> Tags;
        public Dictionary<string, uint> VirtualCurrencyPrices;
        public CatalogItemConsumableInfo Consumable;
        public CatalogItemBundleInfo Bundle;
    }
    public class CatalogItemConsumableInfo { public uint? UsageCount; }
    public class CatalogItemBundleInfo { public List<string> BundledItems; public Dictionary<string, uint> BundledVirtualCurrencies; }
    public class StoreItem { public string ItemId; public Dictionary<string, uint> VirtualCurrencyPrices; }
    public class GetCatalogItemsRequest { public string CatalogVersion; }
    public class GetCatalogItemsResult : PlayFabResultCommon { public List<CatalogItem> Catalog; }
    public class GetStoreItemsRequest { public string CatalogVersion, StoreId; }
    public class GetStoreItemsResult : PlayFabResultCommon { public List<StoreItem> Store; }
    public class GetUserInventoryRequest { }
    public class GetUserInventoryResult : PlayFabResultCommon { public List<ItemInstance> Inventory; public Dictionary<string, int> VirtualCurrency; }
    public class PurchaseItemRequest { public string ItemId, VirtualCurrency, CatalogVersion; public int Price; }
    public class PurchaseItemResult : PlayFabResultCommon { public List<ItemInstance> Items; }
    public class ConsumeItemRequest { public string ItemInstanceId, CharacterId; public int ConsumeCount; }
    public class ConsumeItemResult : PlayFabResultCommon { public string ItemInstanceId; public int RemainingUses; }
    public class AddUserVirtualCurrencyRequest { public string VirtualCurrency; public int Amount; }
    public class ModifyUserVirtualCurrencyResult : PlayFabResultCommon { public int BalanceChange, Balance; }
    public class ValidateGooglePlayPurchaseRequest { public string CurrencyCode, ReceiptJson, Signature; public uint? PurchasePrice; }
    public class ValidateGooglePlayPurchaseResult : PlayFabResultCommon { }

    // Cloud script and matchmaking
    public class ExecuteCloudScriptRequest { public string FunctionName; public dynamic FunctionParameter; public bool? GeneratePlayStreamEvent; }
    public class ScriptExecutionError { public string Error, Message, StackTrace; }
    public class ExecuteCloudScriptResult : PlayFabResultCommon { public string FunctionName; public object FunctionResult; public ScriptExecutionError Error; }
    public class RunCloudScriptRequest { public string ActionId; public object Params; }
    public class GetCloudScriptUrlRequest { }
    public class MatchmakeRequest { public string BuildVersion, GameMode, LobbyId; public Region? Region; }
    public class MatchmakeResult : PlayFabResultCommon { public string LobbyID, ServerHostname, Ticket; public int? ServerPort; }

    // Result types the game's response signals name (nothing reads their members).
    public class AcceptTradeResponse : PlayFabResultCommon { }
    /// <summary>
    /// These result types are empty here, while the SDK's types of the same names carry their own
    /// members.
    /// </summary>
    public class AddFriendResult : PlayFabResultCommon { }
    public class AddSharedGroupMembersResult : PlayFabResultCommon { }
    public class AndroidDevicePushNotificationRegistrationResult : PlayFabResultCommon { }
    public class AttributeInstallResult : PlayFabResultCommon { }
    public class CancelTradeResponse : PlayFabResultCommon { }
    public class ConfirmPurchaseResult : PlayFabResultCommon { }
    public class CreateSharedGroupResult : PlayFabResultCommon { }
    public class CurrentGamesResult : PlayFabResultCommon { }
    public class GameServerRegionsResult : PlayFabResultCommon { }
    public class GetCharacterDataResult : PlayFabResultCommon { }
    public class GetCharacterInventoryResult : PlayFabResultCommon { }
    public class GetCharacterLeaderboardResult : PlayFabResultCommon { }
    public class GetCharacterStatisticsResult : PlayFabResultCommon { }
    public class GetCloudScriptUrlResult : PlayFabResultCommon { }
    public class GetContentDownloadUrlResult : PlayFabResultCommon { }
    public class GetFriendsListResult : PlayFabResultCommon { }
    public class GetLeaderboardAroundCharacterResult : PlayFabResultCommon { }
    public class GetLeaderboardAroundPlayerResult : PlayFabResultCommon { }
    public class GetLeaderboardForUsersCharactersResult : PlayFabResultCommon { }
    public class GetPlayerStatisticVersionsResult : PlayFabResultCommon { }
    public class GetPlayerStatisticsResult : PlayFabResultCommon { }
    public class GetPlayerTradesResponse : PlayFabResultCommon { }
    public class GetPublisherDataResult : PlayFabResultCommon { }
    public class GetPurchaseResult : PlayFabResultCommon { }
    public class GetSharedGroupDataResult : PlayFabResultCommon { }
    public class GetTitleNewsResult : PlayFabResultCommon { }
    public class GetTradeStatusResponse : PlayFabResultCommon { }
    public class GrantCharacterToUserResult : PlayFabResultCommon { }
    public class ListUsersCharactersResult : PlayFabResultCommon { }
    public class LogEventResult : PlayFabResultCommon { }
    public class OpenTradeResponse : PlayFabResultCommon { }
    public class PayForPurchaseResult : PlayFabResultCommon { }
    public class RedeemCouponResult : PlayFabResultCommon { }
    public class RegisterForIOSPushNotificationResult : PlayFabResultCommon { }
    public class RemoveFriendResult : PlayFabResultCommon { }
    public class RemoveSharedGroupMembersResult : PlayFabResultCommon { }
    public class RestoreIOSPurchasesResult : PlayFabResultCommon { }
    public class RunCloudScriptResult : PlayFabResultCommon { }
    public class SetFriendTagsResult : PlayFabResultCommon { }
    public class StartGameResult : PlayFabResultCommon { }
    public class StartPurchaseResult : PlayFabResultCommon { }
    public class UnlockContainerItemResult : PlayFabResultCommon { }
    public class UpdateCharacterDataResult : PlayFabResultCommon { }
    public class UpdateCharacterStatisticsResult : PlayFabResultCommon { }
    public class UpdatePlayerStatisticsResult : PlayFabResultCommon { }
    public class UpdateSharedGroupDataResult : PlayFabResultCommon { }
    public class UpdateUserStatisticsResult : PlayFabResultCommon { }
    public class ValidateAmazonReceiptResult : PlayFabResultCommon { }
    public class ValidateIOSReceiptResult : PlayFabResultCommon { }
    public class WriteEventResponse : PlayFabResultCommon { }
}
