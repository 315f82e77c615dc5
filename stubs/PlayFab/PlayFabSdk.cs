// Stand-in for the PlayFab Unity SDK (client API, settings, errors, JSON helpers); answers come from PlayFabBackEnd.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PlayFab.ClientModels;
using PlayFab.Json;
using PlayFab.SharedModels;

namespace PlayFab
{
    public enum WebRequestType { UnityWww }

    public static class PlayFabSettings
    {
        public static string TitleId;
        public static WebRequestType RequestType;
    }

    /// <summary>
    /// The members count up from 0 in declaration order in this stub, whereas the SDK gives each
    /// one PlayFab's numeric error code. A cast to int therefore yields different numbers.
    /// </summary>
    public enum PlayFabErrorCode
    {
        InvalidParams, NotAuthenticated, AccountNotFound, InvalidEmailOrPassword, InvalidUsernameOrPassword,
        UsernameNotAvailable, EmailAddressNotAvailable, LinkedAccountAlreadyClaimed, AccountAlreadyLinked,
        ItemNotFound, StoreNotFound, InsufficientFunds, WrongVirtualCurrency, WrongPrice, NoRemainingUses,
        InvalidReceipt, ReceiptAlreadyUsed
    }

    public class PlayFabError
    {
        public int HttpCode;
        public string HttpStatus;
        public PlayFabErrorCode Error;
        public string ErrorMessage;
        public object CustomData;
        /// <summary>
        /// Gives only the message in this stub, whereas the SDK's report also includes the endpoint
        /// and the error details.
        /// </summary>
        public string GenerateErrorReport() => ErrorMessage;
    }

    // Thrown by the back end's handlers; the client API turns it into an error callback.
    public class PlayFabException : Exception
    {
        public readonly PlayFabError Error;
        public PlayFabException(PlayFabErrorCode code, string message, int http = 400) : base(message)
        {
            Error = new PlayFabError { HttpCode = http, HttpStatus = http == 401 ? "Unauthorized" : "BadRequest", Error = code, ErrorMessage = message };
        }
    }

    public static class PlayFabClientAPI
    {
        static PlayFabBackEnd B => PlayFabBackEnd.Instance;

        // The back end answers at once; the callback arrives on the next frame, as the real SDK's do.
        static void Call<TReq, TRes>(TReq request, Action<TRes> ok, Action<PlayFabError> err, object customData, Func<TReq, TRes> handler)
            where TRes : PlayFabResultCommon
        {
            TRes res = null; PlayFabError e = null;
            try { res = handler(request); }
            catch (PlayFabException x) { e = x.Error; e.CustomData = customData; }
            PlayFabBackEnd.Save();
            if (res != null) { res.Request = request; res.CustomData = customData; }
            UnityEngine.PlayerLoop.Post(() => { if (e != null) err?.Invoke(e); else ok?.Invoke(res); });
        }

        public static void LoginWithCustomID(LoginWithCustomIDRequest r, Action<LoginResult> ok, Action<PlayFabError> err, object customData = null)
            => Call(r, ok, err, customData, q => B.Login("custom:" + q.CustomId, q.CreateAccount == true, q.InfoRequestParameters));
        public static void LoginWithAndroidDeviceID(LoginWithAndroidDeviceIDRequest r, Action<LoginResult> ok, Action<PlayFabError> err, object customData = null)
            => Call(r, ok, err, customData, q => B.Login("android:" + q.AndroidDeviceId, q.CreateAccount == true, q.InfoRequestParameters));
        public static void LoginWithIOSDeviceID(LoginWithIOSDeviceIDRequest r, Action<LoginResult> ok, Action<PlayFabError> err, object customData = null)
            => Call(r, ok, err, customData, q => B.Login("ios:" + q.DeviceId, q.CreateAccount == true, q.InfoRequestParameters));
        public static void LoginWithFacebook(LoginWithFacebookRequest r, Action<LoginResult> ok, Action<PlayFabError> err, object customData = null)
            => Call(r, ok, err, customData, q => B.Login("facebook:" + q.AccessToken, q.CreateAccount == true, q.InfoRequestParameters));
        public static void LoginWithGoogleAccount(LoginWithGoogleAccountRequest r, Action<LoginResult> ok, Action<PlayFabError> err, object customData = null)
            => Call(r, ok, err, customData, q => B.Login("google:" + q.AccessToken, q.CreateAccount == true, q.InfoRequestParameters));
        public static void LoginWithGameCenter(LoginWithGameCenterRequest r, Action<LoginResult> ok, Action<PlayFabError> err, object customData = null)
            => Call(r, ok, err, customData, q => B.Login("gamecenter:" + q.PlayerId, q.CreateAccount == true, q.InfoRequestParameters));
        public static void LoginWithSteam(LoginWithSteamRequest r, Action<LoginResult> ok, Action<PlayFabError> err, object customData = null)
            => Call(r, ok, err, customData, q => B.Login("steam:" + q.SteamTicket, q.CreateAccount == true, q.InfoRequestParameters));
        public static void LoginWithKongregate(LoginWithKongregateRequest r, Action<LoginResult> ok, Action<PlayFabError> err, object customData = null)
            => Call(r, ok, err, customData, q => B.Login("kongregate:" + q.KongregateId, q.CreateAccount == true, q.InfoRequestParameters));
        public static void LoginWithEmailAddress(LoginWithEmailAddressRequest r, Action<LoginResult> ok, Action<PlayFabError> err, object customData = null)
            => Call(r, ok, err, customData, q => B.LoginWithPassword(B.ByEmail(q.Email), q.Password, PlayFabErrorCode.InvalidEmailOrPassword, q.InfoRequestParameters));
        public static void LoginWithPlayFab(LoginWithPlayFabRequest r, Action<LoginResult> ok, Action<PlayFabError> err, object customData = null)
            => Call(r, ok, err, customData, q => B.LoginWithPassword(B.ByUsername(q.Username), q.Password, PlayFabErrorCode.InvalidUsernameOrPassword, q.InfoRequestParameters));
        public static void RegisterPlayFabUser(RegisterPlayFabUserRequest r, Action<RegisterPlayFabUserResult> ok, Action<PlayFabError> err, object customData = null)
            => Call(r, ok, err, customData, B.Register);
        public static void AddUsernamePassword(AddUsernamePasswordRequest r, Action<AddUsernamePasswordResult> ok, Action<PlayFabError> err, object customData = null)
            => Call(r, ok, err, customData, B.AddUsernamePassword);

        public static void LinkCustomID(LinkCustomIDRequest r, Action<LinkCustomIDResult> ok, Action<PlayFabError> err, object customData = null)
            => Call(r, ok, err, customData, q => B.Link<LinkCustomIDResult>("custom:" + q.CustomId));
        public static void LinkFacebookAccount(LinkFacebookAccountRequest r, Action<LinkFacebookAccountResult> ok, Action<PlayFabError> err, object customData = null)
            => Call(r, ok, err, customData, q => B.Link<LinkFacebookAccountResult>("facebook:" + q.AccessToken));
        public static void LinkGoogleAccount(LinkGoogleAccountRequest r, Action<LinkGoogleAccountResult> ok, Action<PlayFabError> err, object customData = null)
            => Call(r, ok, err, customData, q => B.Link<LinkGoogleAccountResult>("google:" + q.AccessToken));
        public static void LinkGameCenterAccount(LinkGameCenterAccountRequest r, Action<LinkGameCenterAccountResult> ok, Action<PlayFabError> err, object customData = null)
            => Call(r, ok, err, customData, q => B.Link<LinkGameCenterAccountResult>("gamecenter:" + q.GameCenterId));
        public static void LinkSteamAccount(LinkSteamAccountRequest r, Action<LinkSteamAccountResult> ok, Action<PlayFabError> err, object customData = null)
            => Call(r, ok, err, customData, q => B.Link<LinkSteamAccountResult>("steam:" + q.SteamTicket));
        public static void LinkKongregate(LinkKongregateAccountRequest r, Action<LinkKongregateAccountResult> ok, Action<PlayFabError> err, object customData = null)
            => Call(r, ok, err, customData, q => B.Link<LinkKongregateAccountResult>("kongregate:" + q.KongregateId));
        public static void UnlinkCustomID(UnlinkCustomIDRequest r, Action<UnlinkCustomIDResult> ok, Action<PlayFabError> err, object customData = null)
            => Call(r, ok, err, customData, q => B.Unlink<UnlinkCustomIDResult>("custom:", q.CustomId));
        public static void UnlinkAndroidDeviceID(UnlinkAndroidDeviceIDRequest r, Action<UnlinkAndroidDeviceIDResult> ok, Action<PlayFabError> err, object customData = null)
            => Call(r, ok, err, customData, q => B.Unlink<UnlinkAndroidDeviceIDResult>("android:", q.AndroidDeviceId));

        /// <summary>
        /// Hands back the session ticket as the token, whereas PlayFab issues a separate Photon
        /// authentication token.
        /// </summary>
        public static void GetPhotonAuthenticationToken(GetPhotonAuthenticationTokenRequest r, Action<GetPhotonAuthenticationTokenResult> ok, Action<PlayFabError> err, object customData = null)
            => Call(r, ok, err, customData, q => new GetPhotonAuthenticationTokenResult { PhotonCustomAuthenticationToken = B.Me.SessionTicket });
        public static void GetAccountInfo(GetAccountInfoRequest r, Action<GetAccountInfoResult> ok, Action<PlayFabError> err, object customData = null)
            => Call(r, ok, err, customData, B.GetAccountInfo);
        public static void UpdateUserTitleDisplayName(UpdateUserTitleDisplayNameRequest r, Action<UpdateUserTitleDisplayNameResult> ok, Action<PlayFabError> err, object customData = null)
            => Call(r, ok, err, customData, q => { B.Me.DisplayName = q.DisplayName; return new UpdateUserTitleDisplayNameResult(); });
        public static void GetPlayerTags(GetPlayerTagsRequest r, Action<GetPlayerTagsResult> ok, Action<PlayFabError> err, object customData = null)
            => Call(r, ok, err, customData, q => new GetPlayerTagsResult { Tags = B.Find(q.PlayFabId).Tags.ToList() });
        public static void GetPlayerCombinedInfo(GetPlayerCombinedInfoRequest r, Action<GetPlayerCombinedInfoResult> ok, Action<PlayFabError> err, object customData = null)
            => Call(r, ok, err, customData, q => new GetPlayerCombinedInfoResult { InfoResultPayload = B.Combined(B.Me, q.InfoRequestParameters) });

        public static void GetTitleData(GetTitleDataRequest r, Action<GetTitleDataResult> ok, Action<PlayFabError> err, object customData = null)
            => Call(r, ok, err, customData, q => new GetTitleDataResult { Data = B.TitleData(q.Keys) });
        public static void GetUserData(GetUserDataRequest r, Action<GetUserDataResult> ok, Action<PlayFabError> err, object customData = null)
            => Call(r, ok, err, customData, B.GetUserData);
        /// <summary>
        /// Only Data is applied, so the request's KeysToRemove and Permission are ignored here.
        /// PlayFab deletes the listed keys and honours the permission.
        /// </summary>
        public static void UpdateUserData(UpdateUserDataRequest r, Action<UpdateUserDataResult> ok, Action<PlayFabError> err, object customData = null)
            => Call(r, ok, err, customData, q => { B.UpdateData(B.Me, B.Me.Data, q.Data); return new UpdateUserDataResult(); });
        public static void GetUserStatistics(GetUserStatisticsRequest r, Action<GetUserStatisticsResult> ok, Action<PlayFabError> err, object customData = null)
            => Call(r, ok, err, customData, q => new GetUserStatisticsResult { UserStatistics = new Dictionary<string, int>(B.Me.Stats) });
        public static void GetLeaderboard(GetLeaderboardRequest r, Action<GetLeaderboardResult> ok, Action<PlayFabError> err, object customData = null)
            => Call(r, ok, err, customData, q => new GetLeaderboardResult { Leaderboard = B.Leaderboard(q.StatisticName, null, q.StartPosition, q.MaxResultsCount) });
        public static void GetLeaderboardAroundCurrentUser(GetLeaderboardAroundCurrentUserRequest r, Action<GetLeaderboardAroundCurrentUserResult> ok, Action<PlayFabError> err, object customData = null)
            => Call(r, ok, err, customData, q => new GetLeaderboardAroundCurrentUserResult { Leaderboard = B.Leaderboard(q.StatisticName, B.Me, 0, q.MaxResultsCount) });

        public static void GetUserInventory(GetUserInventoryRequest r, Action<GetUserInventoryResult> ok, Action<PlayFabError> err, object customData = null)
            => Call(r, ok, err, customData, q => new GetUserInventoryResult { Inventory = B.Me.Inventory.Select(PlayFabBackEnd.Copy).ToList(), VirtualCurrency = new Dictionary<string, int>(B.Me.Currency) });
        public static void GetCatalogItems(GetCatalogItemsRequest r, Action<GetCatalogItemsResult> ok, Action<PlayFabError> err, object customData = null)
            => Call(r, ok, err, customData, q => new GetCatalogItemsResult { Catalog = B.Catalog(q.CatalogVersion).Select(PlayFabBackEnd.Copy).ToList() });
        public static void GetStoreItems(GetStoreItemsRequest r, Action<GetStoreItemsResult> ok, Action<PlayFabError> err, object customData = null)
            => Call(r, ok, err, customData, B.GetStoreItems);
        public static void PurchaseItem(PurchaseItemRequest r, Action<PurchaseItemResult> ok, Action<PlayFabError> err, object customData = null)
            => Call(r, ok, err, customData, B.PurchaseItem);
        public static void ConsumeItem(ConsumeItemRequest r, Action<ConsumeItemResult> ok, Action<PlayFabError> err, object customData = null)
            => Call(r, ok, err, customData, B.ConsumeItem);
        public static void AddUserVirtualCurrency(AddUserVirtualCurrencyRequest r, Action<ModifyUserVirtualCurrencyResult> ok, Action<PlayFabError> err, object customData = null)
            => Call(r, ok, err, customData, q => new ModifyUserVirtualCurrencyResult { BalanceChange = q.Amount, Balance = B.AddCurrency(B.Me, q.VirtualCurrency, q.Amount) });
        public static void ValidateGooglePlayPurchase(ValidateGooglePlayPurchaseRequest r, Action<ValidateGooglePlayPurchaseResult> ok, Action<PlayFabError> err, object customData = null)
            => Call(r, ok, err, customData, B.ValidateGooglePlayPurchase);

        public static void ExecuteCloudScript(ExecuteCloudScriptRequest r, Action<ExecuteCloudScriptResult> ok, Action<PlayFabError> err, object customData = null)
            => Call(r, ok, err, customData, B.ExecuteCloudScript);
        public static void Matchmake(MatchmakeRequest r, Action<MatchmakeResult> ok, Action<PlayFabError> err, object customData = null)
            => Call(r, ok, err, customData, B.Matchmake);
    }
}

namespace PlayFab.Json
{
    // A parsed JSON object: nested objects are JsonObjects, arrays JsonArrays; ToString gives JSON. A missing key reads null.
    public class JsonObject : Dictionary<string, object>
    {
        /// <summary>
        /// Unlike the SDK's JsonObject, whose indexer throws on a missing key, this one returns
        /// null.
        /// </summary>
        public new object this[string key] { get => TryGetValue(key, out var v) ? v : null; set => base[key] = value; }
        public override string ToString() => JsonConvert.SerializeObject(this);
    }

    public class JsonArray : List<object>
    {
        public override string ToString() => JsonConvert.SerializeObject(this);
    }

    public static class JsonWrapper
    {
        public static string SerializeObject(object obj) => JsonConvert.SerializeObject(obj);
        public static object DeserializeObject(string json) => Plain(Parse(json));

        /// <summary>
        /// The strategy argument is ignored here, and Newtonsoft.Json decides the mapping for every
        /// other type.
        /// </summary>
        public static T DeserializeObject<T>(string json, object strategy = null)
        {
            if (typeof(T) == typeof(object) || typeof(T) == typeof(JsonObject) || typeof(T) == typeof(JsonArray))
                return (T)Plain(Parse(json));
            return JsonConvert.DeserializeObject<T>(json);
        }

        static JToken Parse(string json)
        {
            using (var r = new JsonTextReader(new System.IO.StringReader(json)) { DateParseHandling = DateParseHandling.None }) return JToken.ReadFrom(r);
        }

        // JToken → JsonObject / JsonArray / long / double / string / bool / null, as the SDK's parser gives them.
        public static object Plain(JToken t)
        {
            switch (t.Type)
            {
                case JTokenType.Object:
                    var o = new JsonObject();
                    foreach (var p in (JObject)t) o[p.Key] = Plain(p.Value);
                    return o;
                case JTokenType.Array:
                    var a = new JsonArray();
                    foreach (var e in t) a.Add(Plain(e));
                    return a;
                case JTokenType.Null: case JTokenType.Undefined: return null;
                default: return ((JValue)t).Value;
            }
        }
    }
}

namespace PlayFab.Internal
{
    public static class PlayFabUtil
    {
        /// <summary>
        /// A bare object in this stub rather than the SDK's serializer strategy. DeserializeObject
        /// ignores whatever strategy it is given.
        /// </summary>
        public static readonly object ApiSerializerStrategy = new object();
    }
}

// Namespaces the game only imports; a type keeps each one visible from another assembly.
namespace PlayFab.SharedModels { public abstract class PlayFabResultCommon { public object Request; public object CustomData; } }
namespace PlayFab.ProfilesModels { internal static class Imported { } }
namespace PlayFab.MultiplayerModels { internal static class Imported { } }
