using PlayFab;
using PlayFab.ClientModels;
using Obnerex;
using strange.extensions.mediation.impl;
using UnityEngine;

[System.Obsolete("Depreciated, use account service instead")]
public class ObnerexRecieverMediator : Mediator
{
    [Inject]
    public ObnerexReciever View { get; set; }

    [Inject]
    public ObnerexLoginReady LoginReady { get; set; }

    [Inject]
    public PlayFabDataStore PlayFabDataStore { get; set; }

    [Inject]
    public UpdateUserDataSignal UpdateUserDataSignal { get; set; }

    [Inject]
    public ShowWindowSignal ShowWindowSignal { get; set; }

    [Inject]
    public HideWindowSignal HideWindowSignal { get; set; }

    [Inject]
    public LoginDataCollectedSignal LoginDataCollectedSignal { get; set; }

    [Inject]
    public RegisterDataCollectedSignal RegisterDataCollectedSignal { get; set; }

    [Inject]
    public LoginRegisterFailedSignal LoginRegisterFailedSignal { get; set; }

    [Inject]
    public LoginRegisterSuccessSignal LoginRegisterSuccessSignal { get; set; }

    [Inject]
    public CoreSlotsSettings CoreSlotsSettings { get; set; }

    [Inject]
    public CheckLoginStatusSignal CheckLoginStatusSignal { get; set; }

    [Inject]
    public MusicManagerSettings MusicManagerSettings { get; set; }

    [Inject]
    public HelpMenuSettings HelpMenuSettings { get; set; }


    private const string ObnerexIDKey = "ObnerexID";
    private const string AuthMethodKey = "ObnerexAuthMethod";


    public override void OnRegister()
    {
        //init obnerex http
        ObnerexHttp.Initialize();

        LoginDataCollectedSignal.AddListener(OnLoginDataCollected);
        RegisterDataCollectedSignal.AddListener(OnRegisterDataCollected);
        CheckLoginStatusSignal.AddListener(CheckLoginStatus);
        base.OnRegister();
    }

    public override void OnRemove()
    {
        LoginDataCollectedSignal.RemoveListener(OnLoginDataCollected);
        RegisterDataCollectedSignal.RemoveListener(OnRegisterDataCollected);
        CheckLoginStatusSignal.RemoveListener(CheckLoginStatus);
        base.OnRemove();
    }

    private void CheckLoginStatus()
    {
        if (View.ClearPlayerPrefsAtStart)
        {
            PlayerPrefs.DeleteKey(ObnerexIDKey);
            PlayerPrefs.DeleteKey(AuthMethodKey);
        }

        if (HasLoginDataSaved())
        {
            Debug.Log("User has logged in previously.");
            if (PlayerPrefs.HasKey(ObnerexIDKey))
            {
                var currentId = PlayerPrefs.GetString(ObnerexIDKey);
                Debug.Log("PlayerPrefs.HasKey(ObnerexIDKey): " + currentId);

                Settings.PlayerId = currentId;
                var loginData = new LoginData();
                OnLoginDataCollected(loginData);
            }

            if (PlayerPrefs.HasKey(AuthMethodKey))
            {
                Debug.Log("PlayerPrefs.HasKey(AuthMethodKey): true");
                var loginData = new LoginData();
                loginData.DeviceOnly = true;
                OnLoginDataCollected(loginData);
            }
        }
        else
        {
            Debug.Log("User is not logged in, show LoginWindow");
            Debug.Log("PlayerPrefs.HasKey(ObnerexIDKey): " + PlayerPrefs.HasKey(ObnerexIDKey));
            Debug.Log("PlayerPrefs.HasKey(AuthMethodKey):" + PlayerPrefs.HasKey(AuthMethodKey));
            ShowWindowSignal.Dispatch("LoginWindow");
        }
    }

    public bool HasLoginDataSaved()
    {
        var hasLoginDataSaved = false;
        if (PlayerPrefs.HasKey(ObnerexIDKey) && !PlayerPrefs.HasKey(AuthMethodKey))
        {
            hasLoginDataSaved = true;
        }
        else if (!PlayerPrefs.HasKey(ObnerexIDKey) && PlayerPrefs.HasKey(AuthMethodKey))
        {
            hasLoginDataSaved = true;
        }

        return hasLoginDataSaved;
    }

    public void OnLoginDataCollected(LoginData loginData)
    {
        Debug.Log("OnLoginDataCollected: " + loginData.DeviceOnly);

        Settings.DeviceOnlyAuth = loginData.DeviceOnly;
        if (loginData.DeviceOnly)
        {
            Debug.Log("Logging in device only.");
            PlayerPrefs.SetInt(AuthMethodKey, 1);
        }
        // login silently to playfab using deviceID since this is the only method without user input
        Debug.Log("Starting silent login");
        PlayFabDataStore.LinkType = LoginLinkType.LinkCustom;
        PlayFabClientAPI.LoginWithCustomID(new LoginWithCustomIDRequest
        {
            TitleId = PlayFabSettings.TitleId,
            CustomId = SystemInfo.deviceUniqueIdentifier,
#if UNITY_EDITOR || UNITY_IOS
#else
            InfoRequestParameters = Settings.InfoRequestParams,
#endif
            CreateAccount = true
        },
        result =>
        {
            Debug.Log("LoginWithCustomID (silently)");
            OnPlayFabSilentLoginSuccess(result, loginData);
        },
        error =>
        {
            Debug.Log("Error logging in with CustomID(silently)");
            OnPlayFabSiltenLoginFail(error);
        });
    }

    private void OnPlayFabSilentLoginSuccess(LoginResult result, LoginData loginData)
    {
        Debug.Log("Success logging in silently");
        PlayFabDataStore.PlayFabId = result.PlayFabId;
        PlayFabDataStore.SessionTicket = result.SessionTicket;
        PlayFabDataStore.DeviceId = SystemInfo.deviceUniqueIdentifier;

        // if player is already authenticated with DeviceID we don't need to call login, yet
        if (Settings.DeviceOnlyAuth)
        {
            Debug.Log("Not calling ObnerexAPI.Login, already logged in by device ID, just returning");
            PlayFabDataStore.OnLoggedIn.Promise.Resolve();
            ShowWindowSignal.Dispatch("MainMenu");
            ShowWindowSignal.Dispatch("Topbar");
            return;
        }

        // if player gave us both username and password, call login now
        if (!string.IsNullOrEmpty(loginData.Username) && !string.IsNullOrEmpty(loginData.Password))
        {
            Debug.Log("User entered email and password, Calling ObnerexAPI.Login");
            ObnerexAPI.Login(new LoginGSRequest(loginData), LoginSuccessCallback, OnLoginError);
            return;
        }

        // no password to send to gs, because we have a gs ID we want to use, log in to playfab with GS ID
        Debug.Log("Already have GS ID, just Logging in to playfab with GS Id");
        PlayerPrefs.DeleteKey(AuthMethodKey);
        PlayFabClientAPI.LoginWithCustomID(new LoginWithCustomIDRequest
        {
            TitleId = PlayFabSettings.TitleId,
            CustomId = Settings.PlayerId,
#if UNITY_EDITOR || UNITY_IOS
#else
            InfoRequestParameters = Settings.InfoRequestParams,
#endif
            CreateAccount = true
        }, OnPlayFabLoginSuccess, OnPlayFabLoginFail);
    }

    private void OnPlayFabSilentLoginSuccess(RegisterData registerData)
    {
        Debug.Log("Success logging in silently");
        Debug.Log("Calling ObnerexAPI.Register");
        ObnerexAPI.Register(new RegisterGSRequest(registerData), OnRegisterSuccessCallback, OnLoginError);
    }

    private void OnPlayFabSiltenLoginFail(PlayFabError error)
    {
        Debug.Log("Silent PlayFab Login Failed");
        Debug.Log(error);
        LoginRegisterFailedSignal.Dispatch(new ObnerexApiError { message = error.ErrorMessage });
    }

    private void OnPlayFabLoginSuccess(LoginResult result)
    {
        Debug.Log("PlayFab Login Success!");
        PlayFabDataStore.PlayFabId = result.PlayFabId;
        PlayFabDataStore.SessionTicket = result.SessionTicket;
        PlayFabDataStore.OnLoggedIn.Promise.Resolve();
    }

    private void OnPlayFabLoginFail(PlayFabError error)
    {
        Debug.Log("PlayFab Login Failed");
        Debug.Log(error);
        LoginRegisterFailedSignal.Dispatch(new ObnerexApiError { message = error.ErrorMessage });
    }



    public void OnLoginError(ObnerexApiError error)
    {
        Debug.LogWarning("OnLoginError: " + error.ToString());
        Debug.LogWarning("OnLoginError: " + error.message);
        LoginRegisterFailedSignal.Dispatch(error);
    }

    public void LoginSuccessCallback(GSPlayerResponse response)
    {
        Debug.Log("(Obnerex)LoginSuccessCallback, status: " + response.status);
        Debug.Log("(Obnerex)LoginSuccessCallback, message: " + response.message);
        if (response.status == "200")
        {
            Debug.Log("@devtester, response.player_id: " + response.player_id);
            Settings.PlayerId = response.player_id;

            PlayerPrefs.DeleteKey(AuthMethodKey);

            // Because playerID has changed, set these to personalize queries after login
            PlayFabDataStore.DeviceId = Settings.PlayerId;
            PlayFabDataStore.LinkType = LoginLinkType.LinkCustom;

            PlayerPrefs.SetString(ObnerexIDKey, Settings.PlayerId);
            PlayFabClientAPI.LoginWithCustomID(new LoginWithCustomIDRequest {
                TitleId = PlayFabSettings.TitleId,
                CustomId = Settings.PlayerId,
#if UNITY_EDITOR || UNITY_IOS
#else
            InfoRequestParameters = Settings.InfoRequestParams,
#endif
                CreateAccount = true
            }, OnPlayFabLoginSuccess, OnPlayFabLoginFail);
        }
        else
        {
            PlayerPrefs.DeleteKey(ObnerexIDKey);
            LoginRegisterFailedSignal.Dispatch(new ObnerexApiError {message = response.message});
        }
    }

    public void OnRegisterDataCollected(RegisterData registerData)
    {
        Debug.Log("OnRegisterDataCollected");

        PlayFabClientAPI.LoginWithCustomID(new LoginWithCustomIDRequest
        {
            TitleId = PlayFabSettings.TitleId,
            CustomId = SystemInfo.deviceUniqueIdentifier,
#if UNITY_EDITOR || UNITY_IOS
#else
            InfoRequestParameters = Settings.InfoRequestParams,
#endif
            CreateAccount = true
        },
        result =>
        {
            Debug.Log("LoginWithCustomID (silently)");
            OnPlayFabSilentLoginSuccess(registerData);
        },
        error =>
        {
            Debug.Log("Error logging in with CustomID(silently)");
            OnPlayFabSiltenLoginFail(error);
        });
    }

    public void OnRegisterSuccessCallback(GSPlayerResponse response)
    {
        Debug.Log("(Obnerex)RegisterSuccessCallback: " + response.status);
        Debug.Log("(Obnerex)RegisterSuccessCallback: " + response.message);
        if (response.status == "200")
        {
            Settings.PlayerId = response.player_id;
            PlayerPrefs.SetString(ObnerexIDKey, Settings.PlayerId);
            PlayerPrefs.DeleteKey(AuthMethodKey);

            PlayFabClientAPI.LinkCustomID(new LinkCustomIDRequest {
                CustomId = Settings.PlayerId
                
            }, LinkCustomIDResult => {
                    PlayFabClientAPI.LoginWithCustomID(new LoginWithCustomIDRequest {
                        TitleId = PlayFabSettings.TitleId,
                        CustomId = Settings.PlayerId,
#if UNITY_EDITOR || UNITY_IOS
#else
                        InfoRequestParameters = Settings.InfoRequestParams,
#endif
                        CreateAccount = true
                    }, OnPlayFabLoginSuccess, OnPlayFabLoginFail);
                },
            PlayFabErrorHandler.HandlePlayFabError);
        }
        else
        {
            PlayerPrefs.DeleteKey(ObnerexIDKey);
            LoginRegisterFailedSignal.Dispatch(new ObnerexApiError { message = response.message});
        }
    }
}
