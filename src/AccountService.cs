using System;
using System.Collections.Generic;
using Zalvelix.Extensions.Services.Unity;
using Zalvelix.Extensions.Services.api;
using Obnerex;
using UnityEngine;
using RSG;
using PlayFab;
using PlayFab.ClientModels;
using PlayFab.Json;
using Zalvelix.Seed.Context;
using Zalvelix.Seed.Util;
using UnityIAPPlugin;
using UnityEngine.Purchasing;
using CalviVel.Unity.Auth;

[System.Serializable]
public class AccountService : MonoBehaviour
{

    ///////////////////////////
    /// Account ///////////////
    /// ///////////////////////
    [Inject]
    public ShowWindowSignal ShowWindowSignal { get; set; }
    [Inject]
    public PlayFabDataStore PlayFabDataStore { get; set; }
    [Inject]
    public LoginRegisterFailedSignal LoginRegisterFailedSignal { get; set; }
    [Inject]
    public IAuthenticationService AuthenticationService { get; set; }
    [Inject]
    public LoginRegisterSuccessSignal LoginRegisterSuccessSignal { get; set; }
    [Inject]
    public VirtualCurrencyChangedSignal VirtualCurrencyChangedSignal { get; set; }

    [Inject]
    public ObnerexCurrencyChangedSignal ObnerexCurrencyChangedSignal { get; set; }
    [Inject]
    public TransferFundsCompleteSignal TransferFundsCompleteSignal { get; set; }
    [Inject]
    public IDependencyService DependencyService { get; set; }
    [Inject("CombinedDataFetched")]
    public DependencyFeatureData CombinedDataFetched { get; set; }
    [Inject]
    public CatalogLoadedSignal CatalogLoadedSignal { get; set; }
    [Inject]
    public CoreSlotsSettings CoreSlotsSettings { get; set; }
    [Inject]
    public PlayFabUserDataLoadedSignal PlayFabUserDataLoadedSignal { get; set; }
    [Inject]
    public PlayFabUserStatisticsLoadedSignal PlayFabUserStatisticsLoadedSignal { get; set; }
    [Inject]
    public TitleDataFetchedSignal TitleDataFetchedSignal { get; set; }
    [Inject]
    public UserVirtualGoodGrantedSignal UserVirtualGoodGrantedSignal { get; set; }
    [Inject]
    public GetUserInventoryResponseSignal GetUserInventoryResponseSignal { get; set; }
    [Inject]
    public ConsumeItemResponseSignal ConsumeItemResponseSignal { get; set; }

    [Inject]
    public TermsUpdateSignal TermsUpdateSignal { get; set; }

    [Inject]
    public PushNotificationsService PushNotificationsService { get; set; }

    [Inject]
    public UnityIAPService UnityIAPService { get; set; }

    public string AppVersion
    {
        get { return _appVersion; }
    }

    public bool TermsAccepted
    {
        get { return _termsAccepted; }
    }

    private string _appVersion = string.Empty;
    public float LoginTimeOut = 0.0f;


    public bool LoginChecked = false;
    public bool UserLoggedIn = false;
    public const string ObnerexIDKey = "ObnerexID";
    public const string AuthMethodKey = "ObnerexAuthMethod";

    private bool _termsAccepted = false;

    #region Login/Register
    public static int CompareVersions(string strA, string strB)
    {
        Version versionA = new Version(strA);
        Version versionB = new Version(strB);

        return versionA.CompareTo(versionB);
    }

    public void AfterBind(StandardContext ctx)
    {
        UnityIAPService.ProcessPurchaseAddListener(OnUnityIAPProcessPurchase);
    }

    public void UnbindComponents(StandardContext ctx)
    {
        UnityIAPService.ProcessPurchaseRemoveListener(OnUnityIAPProcessPurchase);
    }

    public void Awake()
    {
        _appVersion = Application.version + ".0";
        // Compare app version to the last app version the device played. Nuke playerprefs if there is none or it's newer
        string oldVersion = PlayerPrefs.GetString("AppVersion");
        if ( string.IsNullOrEmpty( oldVersion ) )
        {
            Debug.Log( "No AppVersion, clearing prefs" );
            PlayerPrefs.DeleteAll();
        }
        else if ( CompareVersions( oldVersion, _appVersion ) > 0 )  // oldVersion is GREATER than app version
        {
            Debug.Log( "PlayerPrefs app version is less than ours, clearing player prefs" );
            PlayerPrefs.DeleteAll();
        }
    }

    public void CheckLoginStatus()
    {
        if ( LoginChecked == false )
        {
            LoginChecked = true;

            if ( HasLoginDataSaved() )
            {
                CoreSlotsSettings.FirstLogin = false;

                if ( PlayerPrefs.HasKey( ObnerexIDKey ) )
                {
                    String playerId = PlayerPrefs.GetString( ObnerexIDKey );
                    Settings.PlayerId = playerId;

                    OnLoginDataCollected( new LoginData() );
                }
                else if ( PlayerPrefs.HasKey( AuthMethodKey ) )
                {
                    OnLoginDataCollected( new LoginData { DeviceOnly = true } );
                }
            }
            else // First login
            {
                CoreSlotsSettings.FirstLogin = true;
            }
        }
    }

    bool HasLoginDataSaved()
    {
        bool hasData = false;

        // If PlayerID is saved but there's no previous AuthMethod saved ( This was a bug where these two prefs would been saved independent of each other )
        if ( PlayerPrefs.HasKey( ObnerexIDKey ) == true && PlayerPrefs.HasKey( AuthMethodKey ) == false  )
        {
            hasData = true;
        }
        else if ( PlayerPrefs.HasKey( ObnerexIDKey ) == false && PlayerPrefs.HasKey( AuthMethodKey ) == true )
        {
            // Log in as device
            hasData = true;
        }
        return hasData;
    }



    public void OnLoginDataCollected(LoginData loginData)
    {
        Settings.DeviceOnlyAuth = loginData.DeviceOnly;

        ObnerexHttp.Initialize();

        if ( loginData.DeviceOnly == true )
        {
            PlayerPrefs.SetInt( AuthMethodKey, 1 );
            PlayFabDataStore.DeviceId = SystemInfo.deviceUniqueIdentifier;

            AuthenticationRequest request = new AuthenticationRequest()
            {
                ProviderName = "PlayFab",
                Type = AuthenticationType.Silent,
                OnDataSet = ( result ) =>
                {
                    OnPlayFabSilentLoginSuccess( (LoginResult)result );
                }
            };

            AuthenticationService.Authenticate( request )
                .Catch( ex => { LoginRegisterFailedSignal.Dispatch( new Obnerex.ObnerexApiError() { message = ex.Message } ); throw ex; } )
                .CatchAndDone();
        }
        else
        {
            if ( !string.IsNullOrEmpty( loginData.Username ) && !string.IsNullOrEmpty( loginData.Password ) )
            {
                Obnerex.LoginGSRequest loginRequest = new Obnerex.LoginGSRequest( loginData );

                ObnerexAPI.Login( loginRequest, LoginSuccessCallback, OnLoginError );
            }
            else
            {
                PlayerPrefs.DeleteKey(AuthMethodKey);
                PlayFabDataStore.DeviceId = Settings.PlayerId;
                AuthenticationRequest request = new AuthenticationRequest()
                {
                    ProviderName = "PlayFab",
                    Type = AuthenticationType.CustomId,
                    Id = Settings.PlayerId,
                    OnDataSet = ( result ) =>
                    {
                        OnPlayFabLoginSuccess( (LoginResult)result );
                    }
                };

                AuthenticationService.Authenticate( request )
                    .Catch( ex => { LoginRegisterFailedSignal.Dispatch( new Obnerex.ObnerexApiError() { message = ex.Message } ); throw ex; } )
                    .CatchAndDone();
            }
        }
    }

    void OnPlayFabSilentLoginSuccess( LoginResult silentResult )
    {
        if (Settings.DeviceOnlyAuth == true)
        {
            FetchAllPlayerData(silentResult);
        }
    }

    void OnPlayFabLoginSuccess(LoginResult result)
    {
        FetchAllPlayerData(result);
    }

    void OnLoginError(Obnerex.ObnerexApiError error)
    {
        Debug.LogWarning("OnLoginError: " + error.ToString());
        Debug.LogWarning("OnLoginError: " + error.message);
        LoginRegisterFailedSignal.Dispatch(error);
    }

    void LoginSuccessCallback(Obnerex.GSPlayerResponse response)
    {
        if (response.status == "200") // "200" means there was no error. 
        {
            Debug.Log( "Obnerex Login player_id:" + response.player_id );

            Debug.Log(response.player_id);
            Settings.PlayerId = response.player_id;

            PlayerPrefs.SetString( ObnerexIDKey, response.player_id );
            PlayerPrefs.DeleteKey( AuthMethodKey );

            PlayFabDataStore.DeviceId = response.player_id;
            PlayFabDataStore.LinkType = LoginLinkType.Custom;
            
            AuthenticationRequest request = new AuthenticationRequest()
            {
                ProviderName = "PlayFab",
                Type = AuthenticationType.CustomId,
                Id = Settings.PlayerId,
                OnDataSet = ( result ) =>
                {
                    OnPlayFabLoginSuccess( (LoginResult)result );
                }
            };

            AuthenticationService.Authenticate( request )
                .Catch( ex => { LoginRegisterFailedSignal.Dispatch( new Obnerex.ObnerexApiError() { message = ex.Message } ); throw ex; } )
                .CatchAndDone();
        }
        else
        {
            PlayerPrefs.DeleteKey(ObnerexIDKey);
            PlayerPrefs.DeleteKey(AuthMethodKey);

            LoginRegisterFailedSignal.Dispatch( new Obnerex.ObnerexApiError() { message = response.message } );
        }
    }

    public void OnRegisterDataCollected(RegisterData registerData)
    {
        Debug.Log("OnRegisterDataCollected");

        ObnerexHttp.Initialize();
        Settings.DeviceOnlyAuth = false;

        if (!string.IsNullOrEmpty(registerData.Email) && !string.IsNullOrEmpty(registerData.Password))
        {
            ObnerexAPI.Register( new RegisterGSRequest(registerData), OnRegisterSuccessCallback, OnLoginError);
        }
    }

    void OnRegisterSuccessCallback(Obnerex.GSPlayerResponse response)
    {
        Debug.Log("(Obnerex)RegisterSuccessCallback: " + response.status);
        Debug.Log("(Obnerex)RegisterSuccessCallback: " + response.message);

        if (response.status == "200")
        {
            Settings.PlayerId = response.player_id;

            PlayerPrefs.SetString( ObnerexIDKey, Settings.PlayerId );
            PlayerPrefs.DeleteKey( AuthMethodKey );

            PlayFabDataStore.DeviceId = response.player_id;
            PlayFabDataStore.LinkType = LoginLinkType.Custom;

            ToggleTerms(true);

            Debug.Log("Register Complete, unlinking DeviceId");

#if !UNITY_EDITOR
            Debug.Log("Non Editor Login");
            CompleteLogin().CatchAndDone();
#endif
        }
        else
        {
            PlayerPrefs.DeleteKey( ObnerexIDKey );
            PlayerPrefs.DeleteKey( AuthMethodKey );

            LoginRegisterFailedSignal.Dispatch(new Obnerex.ObnerexApiError() { message = response.message });
        }
    }

    IPromise CompleteLogin()
    {
        Debug.Log("CompleteLogin");

        AuthenticationRequest request = new AuthenticationRequest()
        {
            ProviderName = "PlayFab",
            Type = AuthenticationType.LinkCustomId,
            Id = Settings.PlayerId,
        };

        return AuthenticationService.Authenticate( request )
            .Then( 
                delegate 
                {
                    // LinkCustomIdRequest worked, call CustomIdRequest to login 
                    AuthenticationRequest request2 = new AuthenticationRequest()
                    {
                        ProviderName = "PlayFab",
                        Type = AuthenticationType.CustomId,
                        Id = Settings.PlayerId,
                        OnDataSet = ( authResult ) =>
                        {
			                Debug.Log("finished logging in new user (by CustomId)");
                            OnPlayFabLoginSuccess( (LoginResult)authResult );
                        }
                    };

                    return AuthenticationService.Authenticate( request2 );
                } );
    }



    void FetchTitleData(LoginResult result)
    {
        GetTitleDataRequest titleReq = new GetTitleDataRequest();
        PlayFabClientAPI.GetTitleData(titleReq,delegate(GetTitleDataResult titleResult){
            this.PlayFabDataStore.TitleData = titleResult.Data;
            string serverAppVersion = this.PlayFabDataStore.TitleData["AppVersion"];
            if ( CompareVersions( serverAppVersion, _appVersion ) > 0 )
            {
                Debug.Log( "There is a newer version of the app(" + serverAppVersion + "), don't let player continue(throw up a window or something)." );

                ShowWindowSignal.Dispatch( "NewBuild" );
            }
            else
            {
                // Set the AppVersion pref so that we can remember what version the player last played
                PlayerPrefs.SetString( "AppVersion", serverAppVersion );

                ShowWindowSignal.Dispatch("LoginWindow" );
            }
        },delegate(PlayFabError error){
            PlayFabErrorHandler.HandlePlayFabError(error);
        });
        return;
    }

    void FetchAllPlayerData(LoginResult result)
    {
        if( PlayFabDataStore.OnLoggedIn.Promise.CurState != PromiseState.Pending)
        {
            DependencyService.ClearFeature(CombinedDataFetched);
            PlayFabDataStore.OnLoggedIn.Reset();
        }
        PlayFabDataStore.PlayFabId = result.PlayFabId;
        PlayFabDataStore.SessionTicket = result.SessionTicket;

        RSG.Promise getUserTagsPromise = new Promise();
        DependencyService.IncludeDependencyFor(CombinedDataFetched, getUserTagsPromise);

        RSG.Promise getObnerexBalancePromise = new Promise();
        DependencyService.IncludeDependencyFor(CombinedDataFetched, getObnerexBalancePromise);

        RSG.Promise getUserVirtualGoodsPromise = new Promise();
        DependencyService.IncludeDependencyFor(CombinedDataFetched, getUserVirtualGoodsPromise);

        RSG.Promise getStorePromise = new Promise();
        DependencyService.IncludeDependencyFor(CombinedDataFetched, getStorePromise);

        RSG.Promise getBoostCatalog = new Promise();
        DependencyService.IncludeDependencyFor(CombinedDataFetched, getBoostCatalog);

        RSG.Promise getSymbolCatalog = new Promise();
        DependencyService.IncludeDependencyFor(CombinedDataFetched, getSymbolCatalog);

        RSG.Promise getMiniGameCatalog = new Promise();
        DependencyService.IncludeDependencyFor(CombinedDataFetched, getMiniGameCatalog);

        RSG.Promise getUserDataPromise = new Promise();
        DependencyService.IncludeDependencyFor(CombinedDataFetched, getUserDataPromise);

        RSG.Promise getUserStatisticsPromise = new Promise();
        DependencyService.IncludeDependencyFor(CombinedDataFetched, getUserStatisticsPromise);

        RSG.Promise getTitleDataPromise = new Promise();
        DependencyService.IncludeDependencyFor(CombinedDataFetched, getTitleDataPromise);

        RSG.PromiseHelper.CatchAndDone(DependencyService.WaitFor(CombinedDataFetched).Then(delegate
        {
            string serverAppVersion = this.PlayFabDataStore.TitleData["AppVersion"];
            if(CompareVersions(serverAppVersion, _appVersion) > 0)
            {
                Debug.Log("There is a newer version of the app(" + serverAppVersion + "), don't let player continue(throw up a window or something).");
                ShowWindowSignal.Dispatch("NewBuild");
                return;
            }
            else
            {
                // Set the AppVersion pref so that we can remember what version the player last played
                PlayerPrefs.SetString( "AppVersion", serverAppVersion );
            }

            SetSymbols();

            if (this.PlayFabDataStore.UserData.ContainsKey( "BiggestWin" ) == true )
            {
                CoreSlotsSettings.BiggestWin = Int32.Parse( this.PlayFabDataStore.UserData["BiggestWin"].Value );
            }
            
            if (this.PlayFabDataStore.UserData.ContainsKey("FavoriteGame") == true )
            {
                Dictionary<string,int> favoriteGames = JsonWrapper.DeserializeObject <Dictionary <string,int>>(PlayFabDataStore.UserData["FavoriteGame"].Value);
                foreach (KeyValuePair<string,int> entry in favoriteGames)
                    {
                        if(CoreSlotsSettings.FavoriteGame.ContainsKey(entry.Key) == false)
                            {
                                CoreSlotsSettings.FavoriteGame.Add(entry.Key, entry.Value);
                            }
                        CoreSlotsSettings.FavoriteGame[entry.Key] = entry.Value;
                    }
            }
    
            if ( Settings.DeviceOnlyAuth == false )
            {
                if (this.PlayFabDataStore.UserData.ContainsKey("TermsDate") == true)
                {
                    DateTime serverDateTime = DateTime.Parse( this.PlayFabDataStore.TitleData["TermsDate"].Replace("\"", string.Empty));
                    DateTime playerDateTime = DateTime.Parse(this.PlayFabDataStore.UserData["TermsDate"].Value.Replace("\"", string.Empty));
                    
                    if ( playerDateTime > serverDateTime)
                    {
                        _termsAccepted = true;
                    }
                    else
                    {
                        _termsAccepted = false;
                        ShowWindowSignal.Dispatch("TermsUpdated");
                        return;
                    }
                }
                else
                {
                    _termsAccepted = false;
                    ShowWindowSignal.Dispatch("TermsUpdated");
                    return;
                }
            }

            PushNotificationsService.RegisterForPush();
            this.CoreSlotsSettings.FirstLogin = false;
            UserLoggedIn = true;
            LoginRegisterSuccessSignal.Dispatch();

            this.PlayFabDataStore.OnLoggedIn.Promise.Resolve();
        }));

        DependencyService.LoadFeature(CombinedDataFetched);

        GetUserTags(getUserTagsPromise);
        GetTitleData(getTitleDataPromise);
        GetPlayFabUserStatistics(getUserStatisticsPromise);
        GetPlayFabUserData(getUserDataPromise);
        GetCatalog("Boosts", getBoostCatalog);
        GetCatalog("Symbols", getSymbolCatalog);
        GetCatalog("Mini Games", getMiniGameCatalog);

        // To avoid race conditions or null values that should have been set,
        // we clear out the user's existing balance
        this.PlayFabDataStore.ObnerexBalance = 0;


        GetObnerexBalance(getObnerexBalancePromise);
        GetUserInventory(getUserVirtualGoodsPromise);
        GetStore("Boosts", "RealMoney", getStorePromise);
    }

    public void SetSymbols()
    {
        float aspect = 1.6f / ((float)Screen.width / Screen.height);

        SymbolData[] returnArray = this.CoreSlotsSettings.SymbolData = new SymbolData[this.PlayFabDataStore.Catalog["Symbols"].Count];
        foreach (var pair in this.PlayFabDataStore.Catalog["Symbols"])
        {
            CatalogItem item = pair.Value;
            var customDataDictionary = JsonWrapper.DeserializeObject<Dictionary<string, string>>(item.CustomData);
            if (customDataDictionary == null)
            {
                Debug.LogErrorFormat("CustomData failed to deserialize correctly. \nCategory Version = {2}\nCategoryIndex = {0}\n result = {1}",pair.Key, item.CustomData, item.CatalogVersion);
                continue;
            }
            string propValue = null;
            int [] spriteWidthHeight = { 70, 70 };                
            int index = 0;
            if (customDataDictionary.TryGetValue("SpriteWidthHeight", out propValue))
            {
                spriteWidthHeight = JsonWrapper.DeserializeObject<int[]>(propValue);
            }
            if (customDataDictionary.TryGetValue("Index", out propValue))
            {
                index = int.Parse(propValue);
            }
            returnArray[index] = new SymbolData()
            {
                SpritePath = item.ItemId,
                SpriteWidthHeight = new Vector2((float)spriteWidthHeight[0], (float)spriteWidthHeight[1]) * aspect,
                frequency = customDataDictionary.TryGetValue("Frequency", out propValue) ? int.Parse(propValue) : 0,
            };
        }
    }

    public void GetObnerexBalance( Promise promise = null )
    {
        if ( Settings.DeviceOnlyAuth == true )
        {
            ObnerexCurrencyChangedSignal.Dispatch();
            if ( promise != null )
            {
                promise.Resolve();
            }
            return;
        }

        ExecuteCloudScriptRequest request = new ExecuteCloudScriptRequest
        {
            FunctionName = "getBalance",
            FunctionParameter = new
            {
                playerId = Settings.PlayerId
            },
            GeneratePlayStreamEvent = true
        };

        PlayFabClientAPI.ExecuteCloudScript( request, 
                                (ExecuteCloudScriptResult response) => 
                                {
                                    OnGetObnerexBalance( response, promise );
                                },
                                (PlayFabError balErr) => 
                                {
                                    ObnerexCurrencyChangedSignal.Dispatch();
                                    if ( promise != null )
                                    {
                                        promise.Reject( new System.Exception("Failed to get Obnerex balance."));
                                    }
                                } );
    }

    void OnGetObnerexBalance( ExecuteCloudScriptResult response, Promise promise = null )
    {
        if (response == null)
        {
            Debug.LogError(response == null ? "Null" : response.ToString());
            ObnerexCurrencyChangedSignal.Dispatch();
            if ( promise != null )
            {
                promise.Reject( new System.Exception("Cloudscript response 'getBalance' was null."));
            }
            return;
        }
        else if (response.Error != null)
        {
            ObnerexCurrencyChangedSignal.Dispatch();
            if ( promise != null )
            {
                promise.Reject( new System.Exception("Cloudscript response 'getBalance' returned an error."));
            }
            return;
        }

        PlayFab.Json.JsonObject jsonResult = (PlayFab.Json.JsonObject)response.FunctionResult;
        if (jsonResult != null && jsonResult["result"] != null)
        {
            PlayFab.Json.JsonObject resultContainer = (PlayFab.Json.JsonObject)jsonResult["result"];
            if (resultContainer["data"] != null)
            {
                PlayFab.Json.JsonObject balanceData = (PlayFab.Json.JsonObject)resultContainer["data"];
                    
                if(balanceData != null)
                {
                    this.PlayFabDataStore.ObnerexBalance = int.Parse(balanceData["balance"].ToString());
                    if (balanceData.ContainsKey("name") == true)
                    {
                        this.PlayFabDataStore.UserName = (string)balanceData["name"];
                        // Set the user's name on the PlayFab title. This is how we'll display it at the menu/login screens
                        UpdateUserTitleDisplayNameRequest updateDisplayName = new UpdateUserTitleDisplayNameRequest() { DisplayName = this.PlayFabDataStore.UserName };
                        PlayFabClientAPI.UpdateUserTitleDisplayName(updateDisplayName,
                                                                    (UpdateUserTitleDisplayNameResult result) => 
                                                                    {
                                                                        ObnerexCurrencyChangedSignal.Dispatch();
                                                                        
                                                                        if ( promise != null )
                                                                        {
                                                                            promise.Resolve();
                                                                        }                                                       
                                                                    },
                                                                    (PlayFabError nameErr) =>
                                                                    {
                                                                        ObnerexCurrencyChangedSignal.Dispatch();

                                                                        if ( promise != null )
                                                                        {
                                                                            promise.Resolve();
                                                                        }
                                                                    });
                        return;
                    }
                    ObnerexCurrencyChangedSignal.Dispatch();
                    if ( promise != null )
                    {
                        promise.Resolve();
                    }
                    return;
                }
            }
        }
        ObnerexCurrencyChangedSignal.Dispatch();
        if ( promise != null )
        {
            promise.Reject( new System.Exception("Cloudscript response 'getBalance' had no balance data."));
        }
    }

    void GetUserTags(Promise promise = null)
    {
        GetPlayerTagsRequest request = new GetPlayerTagsRequest { PlayFabId = this.PlayFabDataStore.PlayFabId };
        PlayFabClientAPI.GetPlayerTags(request, delegate(GetPlayerTagsResult result) 
        {
            OnGetPlayerTagsComplete(result, promise);
        }, delegate(PlayFabError error) {
            PlayFabErrorHandler.HandlePlayFabError(error);
            promise.Reject( new System.Exception("GetPlayerTagsRequest Failed.") );
        });
    }

    void OnGetPlayerTagsComplete(GetPlayerTagsResult result, Promise promise = null)
    {
        this.PlayFabDataStore.PlayerTags = result.Tags;
        if( promise != null)
        {
            promise.Resolve();
        }
    }

    public void GetUserVirtualCurrency(Promise promise = null)
    { // run on any slot logout, so that won't affect our total (any deducts that are still in process)
        GetPlayerCombinedInfoRequest request = new GetPlayerCombinedInfoRequest()
        {
            InfoRequestParameters = new GetPlayerCombinedInfoRequestParams()
            { GetUserVirtualCurrency = true },
        };
        PlayFabClientAPI.GetPlayerCombinedInfo(request, delegate(GetPlayerCombinedInfoResult response) 
        {
            OnGetUserVirtualCurrencyResponse(response, promise);
        }, delegate(PlayFabError error) {
            PlayFabErrorHandler.HandlePlayFabError(error);
            promise.Reject( new System.Exception("GetPlayerCombinedInfoRequest Failed.") );
        });
    }

    void OnGetUserVirtualCurrencyResponse(GetPlayerCombinedInfoResult a_combinedResult, Promise a_promise)
    {
        this.PlayFabDataStore.VirtualCurrency = a_combinedResult.InfoResultPayload.UserVirtualCurrency;
        VirtualCurrencyChangedSignal.Dispatch();
        if ( a_promise != null )
        {
            a_promise.Resolve();
        }
    }

    public void GetUserInventory( Promise promise = null )
    {
        GetUserInventoryRequest request = new GetUserInventoryRequest();

        PlayFabClientAPI.GetUserInventory( request, 
                                delegate(GetUserInventoryResult response) 
                                {
                                    OnGetUserInventoryResponse( response, promise );
                                },
                                delegate(PlayFabError error) 
                                {
                                    PlayFabErrorHandler.HandlePlayFabError( error );
                                    promise.Reject( new System.Exception("GetUserInventoryRequest Failed.") );
                                } );
    }

    public void OnGetUserInventoryResponse( GetUserInventoryResult getUserInventoryResult, Promise promise )
    {
        this.PlayFabDataStore.VirtualCurrency = getUserInventoryResult.VirtualCurrency;

        this.PlayFabDataStore.UserInventory.Clear();

        foreach (var item in getUserInventoryResult.Inventory)
        {
            this.PlayFabDataStore.UserInventory[item.ItemId] = item;

            switch (item.ItemId)
            {
                case "bomb_boost":
                    CoreSlotsSettings.NumOfBoosts[(int)ENUM_BoostTypes.AUTOSPIN] = (int)item.RemainingUses;
                    break;
                case "multi_boost":
                    CoreSlotsSettings.NumOfBoosts[(int)ENUM_BoostTypes.MULTIPLIER] = (int)item.RemainingUses;
                    break;
            }
        }

        VirtualCurrencyChangedSignal.Dispatch();
        UserVirtualGoodGrantedSignal.Dispatch();

        if ( promise != null )
        {
            promise.Resolve();
        }
    }

    void GetTitleData(Promise promise)
    {
        GetTitleDataRequest request = new GetTitleDataRequest();
        PlayFabClientAPI.GetTitleData(request, 
            ( GetTitleDataResult result ) => 
            {
                OnGetTitleData( result, promise );
            },
            ( PlayFabError error ) =>
            {
                PlayFabErrorHandler.HandlePlayFabError( error );
                if ( promise != null )
                {
                    promise.Reject( new System.Exception("Failed to get PlayFab TitleData") );
                }
            });
    }

    void OnGetTitleData( GetTitleDataResult result, Promise promise )
    {
        this.PlayFabDataStore.TitleData = result.Data;
        if ( CoreSlotsSettings != null )
        {
            CoreSlotsSettings.SetData( result.Data );
        } 
        TitleDataFetchedSignal.Dispatch();
        if ( promise != null )
        {
            promise.Resolve();
        }
    }

    void GetStore(string catalogId, string storeKey, Promise promise)
    {
        PlayFabClientAPI.GetStoreItems(new GetStoreItemsRequest() { CatalogVersion = catalogId, StoreId = storeKey }, 
            ( GetStoreItemsResult result ) => 
            {
                OnStoreReceived( result, promise );
            },
            ( PlayFabError error ) =>
            {
                PlayFabErrorHandler.HandlePlayFabError( error );
                if ( promise != null )
                {
                    promise.Reject( new System.Exception("Failed to retrieve store " + catalogId + ":" + storeKey) );
                }
            });
    }

    void OnStoreReceived( GetStoreItemsResult result, Promise promise )
    {
        {
            List<UnityIAPPlugin.UnityIAPProduct> products = new List<UnityIAPPlugin.UnityIAPProduct>();

            foreach(var item in result.Store)
            {
                products.Add(new UnityIAPPlugin.UnityIAPProduct{ProductId = item.ItemId, AppleStoreIdentifier = item.ItemId,GoogleStoreIdentifier = item.ItemId ,ProductType = UnityEngine.Purchasing.ProductType.Consumable});
            }
            UnityIAPService.InitializePurchasing( products );
        }
        if ( promise != null )
        {
            promise.Resolve();
        }
    }

    void GetCatalog(string catalogId, Promise promise)
    {
        PlayFabClientAPI.GetCatalogItems(new GetCatalogItemsRequest() { CatalogVersion = catalogId }, 
            ( GetCatalogItemsResult result ) => 
            {
                OnCatalogReceived( result, catalogId, promise );
            },
            ( PlayFabError error ) =>
            {
                PlayFabErrorHandler.HandlePlayFabError( error );
                if ( promise != null )
                {
                    promise.Reject( new System.Exception("Failed to retrieve catalog " + catalogId) );
                }
            });
    }

    void OnCatalogReceived( GetCatalogItemsResult result, string catalogId, Promise promise )
    {
        if (this.PlayFabDataStore.Catalog.ContainsKey(catalogId) == false)
        {
            this.PlayFabDataStore.Catalog.Add(catalogId, new Dictionary<string, CatalogItem>());
        }

        this.PlayFabDataStore.Catalog[catalogId].Clear();
        foreach(var item in result.Catalog)
        {
            this.PlayFabDataStore.Catalog[catalogId].Add(item.ItemId, item);
        }
        CatalogLoadedSignal.Dispatch();

        if ( promise != null )
        {
            promise.Resolve();
        }
    }

    public void TransferFunds(int value)
    {
        ExecuteCloudScriptRequest request = new ExecuteCloudScriptRequest
        {
            FunctionName = "transferObnerexBalanceToPlayFabBalance",
            GeneratePlayStreamEvent = true
        };

        PlayFabClientAPI.ExecuteCloudScript(request, OnTransferComplete, delegate(PlayFabError balErr)
            {
                Debug.Log("Error executing cloudscript 'transferPrimerBalanceToPlayFabBalance'");
                PlayFabErrorHandler.HandlePlayFabError(balErr);
                TransferFundsCompleteSignal.Dispatch();
            });
    }
    public void OnTransferComplete( ExecuteCloudScriptResult result)
    {
        PlayFab.Json.JsonObject jsonResult = (PlayFab.Json.JsonObject)result.FunctionResult;
        Debug.Log(jsonResult);
        if (jsonResult != null && jsonResult["result"] != null)
        {
            PlayFab.Json.JsonObject resultContainer = (PlayFab.Json.JsonObject)jsonResult["result"];
            Debug.Log(resultContainer);
            this.PlayFabDataStore.VirtualCurrency["CD"] = int.Parse(resultContainer["CD"].ToString());
            this.PlayFabDataStore.ObnerexBalance = int.Parse(resultContainer["obnerexBalance"].ToString());
        }
        if ( UserLoggedIn == true)
        {
            GetObnerexBalance(null);
        }
        VirtualCurrencyChangedSignal.Dispatch();
        ObnerexCurrencyChangedSignal.Dispatch();
        TransferFundsCompleteSignal.Dispatch();
    }

    public void OnVirtualGoodConsumed(PlayFab.ClientModels.ConsumeItemResult result)
    {
        string itemId = null;
        //get itemId
        Debug.Log("Consumed " + result.ItemInstanceId);
        foreach (KeyValuePair<string, PlayFab.ClientModels.ItemInstance> item in this.PlayFabDataStore.UserInventory)
        {
            if (item.Value.ItemInstanceId == result.ItemInstanceId)
            {
                itemId = item.Value.ItemId;
                this.PlayFabDataStore.UserInventory[itemId].RemainingUses = result.RemainingUses;

                switch (itemId)
                {
                    case "bomb_boost":
                        CoreSlotsSettings.NumOfBoosts[(int)ENUM_BoostTypes.AUTOSPIN] = (int)item.Value.RemainingUses;
                        break;
                    case "multi_boost":
                        CoreSlotsSettings.NumOfBoosts[(int)ENUM_BoostTypes.MULTIPLIER] = (int)item.Value.RemainingUses;
                        break;
                }
                Debug.Log("Consumed " + itemId);
                UserVirtualGoodGrantedSignal.Dispatch();
                break;
            }
        }
       
    }


    public void AddUserVirtualCurrency(string currency, float amount)
    {
        AddUserVirtualCurrencyRequest request = new AddUserVirtualCurrencyRequest()
        {
            Amount = (int)amount,
            VirtualCurrency = currency
        };

        PlayFabClientAPI.AddUserVirtualCurrency(request,
        (ModifyUserVirtualCurrencyResult modifyUserVirtualCurrencyResult ) =>
        {
            if (this.PlayFabDataStore.VirtualCurrency.ContainsKey(currency) == false)
            {
                this.PlayFabDataStore.VirtualCurrency.Add(currency, 0);
            }
            int curCurrency = this.PlayFabDataStore.VirtualCurrency[currency];
            int newCurrency = curCurrency + modifyUserVirtualCurrencyResult.BalanceChange;
            this.PlayFabDataStore.VirtualCurrency[currency] = newCurrency;
            this.VirtualCurrencyChangedSignal.Dispatch();
            // edit from the result to update the balance, instead of sending a new api call for more money
        }, PlayFabErrorHandler.HandlePlayFabError);
    }

    public void GrantVirtualGood(string catalogVersion, string annotation, string [] itemArray)
    {
        ExecuteCloudScriptRequest request = new ExecuteCloudScriptRequest
        {
            FunctionName = "GrantUserItems",
            FunctionParameter = new
            {
                catalogVersion,
                annotation,
                itemIds = itemArray
            },
            GeneratePlayStreamEvent = true
        };

        PlayFabClientAPI.ExecuteCloudScript(request, OnVirtualGoodGranted, delegate(PlayFabError balErr)
            {
                Debug.Log("Error executing cloudscript 'GrantUserItems'");
                PlayFabErrorHandler.HandlePlayFabError(balErr);
                VirtualCurrencyChangedSignal.Dispatch();
                UserVirtualGoodGrantedSignal.Dispatch();
            });
    }

    public void OnVirtualGoodGranted(PlayFab.ClientModels.ExecuteCloudScriptResult result)
    {
        if (result.FunctionResult != null)
        {
            
            var itemGrantResults = JsonWrapper.DeserializeObject<List<ItemGrantResult>>(result.FunctionResult.ToString());
            foreach (var item in itemGrantResults)
            {
                string itemId = item.ItemId;
                if (this.PlayFabDataStore.Catalog[item.CatalogVersion].ContainsKey(itemId))
                {
                    // Package
                    if ( item.BundleContents != null )
                    {
                        CatalogItem catalogItem = this.PlayFabDataStore.Catalog[item.CatalogVersion][itemId];

                        if ( catalogItem.Bundle.BundledVirtualCurrencies != null )
                        {
                            foreach(KeyValuePair<string,uint> kvp in catalogItem.Bundle.BundledVirtualCurrencies)
                            {
                                this.PlayFabDataStore.VirtualCurrency[kvp.Key] += (int)kvp.Value;
                            }
                        }
                    }
                    else
                    {
                        // handle boosts here
                        if (this.PlayFabDataStore.UserInventory.ContainsKey(itemId))
                        {
                            this.PlayFabDataStore.UserInventory[itemId].RemainingUses = item.RemainingUses;
                        }
                        else
                        {
                            this.PlayFabDataStore.UserInventory.Add(itemId, 
                                new ItemInstance
                                {
                                    Annotation = item.Annotation,
                                    BundleContents = item.BundleContents,
                                    BundleParent = item.BundleParent,
                                    CatalogVersion = item.CatalogVersion,
                                    CustomData = item.CustomData,
                                    DisplayName = item.DisplayName,
                                    Expiration = item.Expiration,
                                    ItemClass = item.ItemClass,
                                    ItemId = item.ItemId,
                                    ItemInstanceId = item.ItemInstanceId,
                                    PurchaseDate = item.PurchaseDate,
                                    RemainingUses = item.RemainingUses,
                                    UnitCurrency = item.UnitCurrency,
                                    UnitPrice = item.UnitPrice,
                                    UsesIncrementedBy = item.UsesIncrementedBy
                                });
                        }
                        switch (item.ItemId)
                        {
                            case "bomb_boost":
                                CoreSlotsSettings.NumOfBoosts[(int)ENUM_BoostTypes.AUTOSPIN] = (int)item.RemainingUses;
                                break;
                            case "multi_boost":
                                CoreSlotsSettings.NumOfBoosts[(int)ENUM_BoostTypes.MULTIPLIER] = (int)item.RemainingUses;
                                break;
                        }
                    }
                }
            }
            VirtualCurrencyChangedSignal.Dispatch();
            UserVirtualGoodGrantedSignal.Dispatch();
        }

    }

    void GetPlayFabUserStatistics(Promise promise)
    {
        GetUserStatisticsRequest request = new GetUserStatisticsRequest();
        PlayFabClientAPI.GetUserStatistics(request, 
            ( GetUserStatisticsResult result ) =>
            {
                OnGetPlayFabUserStatistics( result, promise );
            },
            ( PlayFabError error ) =>
            {
                PlayFabErrorHandler.HandlePlayFabError( error );

                if ( promise != null )
                {
                    promise.Reject( new System.Exception("Failed to get PlayFabUser Statistics ") );
                }
            });
    }

    void OnGetPlayFabUserStatistics( GetUserStatisticsResult result, Promise promise )
    {
        this.PlayFabDataStore.UserStatistics = result.UserStatistics;
        PlayFabUserStatisticsLoadedSignal.Dispatch();
        if ( promise != null )
        {
            promise.Resolve();
        }
    }

    void GetPlayFabUserData(Promise promise)
    {
        GetUserDataRequest request = new GetUserDataRequest();
        PlayFabClientAPI.GetUserData(request, 
            ( GetUserDataResult result ) =>
            {
                OnGetPlayFabUserData( result, promise );
            },
            ( PlayFabError error ) =>
            {
                PlayFabErrorHandler.HandlePlayFabError( error );

                if ( promise != null )
                {
                    promise.Reject( new System.Exception("Failed to get PlayFabUserData ") );
                }
            });
    }

    void OnGetPlayFabUserData( GetUserDataResult result, Promise promise )
    {
        UserDataRecord tempData = null;
        Dictionary<string, UserDataRecord> Data = result.Data;
        this.PlayFabDataStore.UserData = result.Data;

        CoreSlotsSettings.BiggestWin = 0;
        CoreSlotsSettings.Scores = new[] { 0, 0, 0 ,0 ,0 };
        CoreSlotsSettings.ScoreWasPartOfWin = new bool[] { false, false, false, false, false };
        CoreSlotsSettings.LastWinAmount = 0;
        CoreSlotsSettings.MaxAvailableBet = 0;
        CoreSlotsSettings.MaxAvailableLine = 1;


        if (Data.TryGetValue("ScoresFromLastFive", out tempData))
        {
            CoreSlotsSettings.Scores = JsonWrapper.DeserializeObject<int[]>(tempData.Value, PlayFab.Internal.PlayFabUtil.ApiSerializerStrategy);
        }

        if (Data.TryGetValue("ScoreWasPartOfWin", out tempData))
        {
            CoreSlotsSettings.ScoreWasPartOfWin = JsonWrapper.DeserializeObject<bool[]>(tempData.Value);
        }

        if (Data.TryGetValue("LastWinAmount", out tempData))
        {
            CoreSlotsSettings.LastWinAmount = Int32.Parse(tempData.Value);
        }
        if (Data.TryGetValue("BiggestWin", out tempData))
        {
            CoreSlotsSettings.BiggestWin = Int32.Parse(tempData.Value);
        }

        if (Data.TryGetValue("CurrentBetIndex", out tempData))
        {
            CoreSlotsSettings.MaxAvailableBet = Int32.Parse(tempData.Value);
        }

        if (Data.TryGetValue("MaxAvailableLine", out tempData))
        {
            CoreSlotsSettings.MaxAvailableLine = (Int32.Parse(tempData.Value) * 2) + 1;
        }

        PlayFabUserDataLoadedSignal.Dispatch();

        if ( promise != null )
        {
            promise.Resolve();
        }
    }

    public void ToggleTerms(bool value)
    {
        var data = new Dictionary<string, string>();
        if (value == true)
        {
            DateTime timestamp = DateTime.Now;
            data.Add("TermsDate", JsonWrapper.SerializeObject(timestamp.ToString()));
        }
        else
        {
            data.Add("TermsDate", null);
        }

        UpdateUserDataRequest request = new UpdateUserDataRequest();
        request.Data = data;

        _termsAccepted = value;
        PlayFabClientAPI.UpdateUserData(request,
            delegate (UpdateUserDataResult result)
        {
            _termsAccepted = value;
            TermsUpdateSignal.Dispatch();
        }, PlayFabErrorHandler.HandlePlayFabError);
    }

    void OnUnityIAPProcessPurchase(PurchaseEventArgs args)
    {
        Debug.Log("OnUnityIAPProcessPurchase");
        Product product = args.purchasedProduct;
        Debug.Log(product.receipt);
        Receipt receipt = JsonWrapper.DeserializeObject<Receipt>(product.receipt);
        Payload payload = JsonWrapper.DeserializeObject<Payload>(receipt.Payload);
        if ( payload != null )
        {
            var request = new ValidateGooglePlayPurchaseRequest()
            {
                CurrencyCode = product.metadata.isoCurrencyCode,
                PurchasePrice = (uint)(product.metadata.localizedPrice * 100),// convert to cents
                ReceiptJson = payload.json,
                Signature = payload.signature
            };
            PlayFabClientAPI.ValidateGooglePlayPurchase(request,
                (ValidateGooglePlayPurchaseResult result) => OnRealMoneyPurchaseSuccess(result, product),
                OnRealMoneyPurchaseError );
        }
        else
        {
            Debug.Log("receipt is null!");
        }
    }

    public void OnRealMoneyPurchaseSuccess(object result, Product product)
    {
        Debug.Log("OnRealMoneyPurchaseSuccess");
        ValidateGooglePlayPurchaseResult successResult = (ValidateGooglePlayPurchaseResult)result;

        var userInventoryPromise = new Promise();
        userInventoryPromise.Then(() => UnityIAPService.ConfirmPendingPurchase(product.receipt));
        GetUserInventory(userInventoryPromise);
    }

    public void OnRealMoneyPurchaseError(PlayFabError error)
    {
        Debug.Log(" PlayFabClientAPI.PurchaseItem Error");
        Debug.Log(error.ErrorMessage);
    }
    #endregion

    class Receipt {
        public string Store;
        public string TransactionID;
        public string Payload;
    }

    class Payload
    {
        public string json;
        public string packageName;
        public int purchaseTime;
        public int purchaseState;
        public string purchaseToken;
        public string signature;
    }
}
