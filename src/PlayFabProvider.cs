/*
 * Implements an auth provider over the PlayFab client API. Authenticate creates one promise,
 * dispatches on the request's AuthenticationType to a login, link or unlink method, and returns
 * the promise at once; each method sends one PlayFab call and settles the promise in its success
 * or error callback. Logins pass the returned combined-info payload to SetAccountData, which
 * forwards it to the OnDataSet field, and several also hand the raw result to the request's own
 * OnDataSet. Successful link calls then run UnlinkMobile, which reads the Android ID and asks
 * PlayFab to drop that device link.
 */
using RSG;
using System;
using PlayFab;
using UnityEngine;
using PlayFab.ClientModels;
using CalviVel.Unity.Auth;

public class PlayFabProvider: IAuthProvider
{
    /// <summary>
    /// Receives each login's InfoResultPayload through SetAccountData; while it is unset, payloads
    /// are dropped.
    /// </summary>
    public Action<GetPlayerCombinedInfoResultPayload> OnDataSet;
    /// <summary>
    /// Injected from the value bound by PlayFabProviderPlugin; its InfoRequestParams choose what
    /// combined info PlayFab returns with a login.
    /// </summary>
    [Inject]
    public PlayFabProviderSettings Settings { get; set; }
    /// <summary>
    /// Does not throw for an unknown type: the default branch rejects the promise before it is
    /// returned, so callers see every failure through the promise. For example, Type = UserPass
    /// goes to UserPassLogin, which sends Username and Password to LoginWithPlayFab and resolves
    /// when PlayFab answers.
    /// </summary>
    public IPromise Authenticate(AuthenticationRequest request)
    {
        // Non-generic promise: success carries no value, so login data reaches callers only
        // through the OnDataSet callbacks.
        var promise = new Promise();
        switch (request.Type)
		{
            // Silent uses the Android device-ID login.
            case AuthenticationType.Silent:
                SilentAndroidLogin(request, promise);
                break;
            case AuthenticationType.CustomId:
                CustomIdLogin(request, promise);
                break;
            case AuthenticationType.UserPass:
                UserPassLogin(request, promise);
                break; 
            case AuthenticationType.UserEmailPass:
                UserEmailPassLogin(request, promise);
                break;
            case AuthenticationType.Facebook:
                LoginWithFacebook(request, promise);
                break;
            case AuthenticationType.Google:
                LoginWithGoogle(request, promise);
                break;
            case AuthenticationType.GameCenter:
                LoginWithGameCenter(request, promise);
                break;
            case AuthenticationType.Steam:
                LoginWithSteam(request, promise);
                break;
            case AuthenticationType.Kongregate:
                LoginWithKongregate(request, promise);
                break;
            case AuthenticationType.PSN:
                LoginWithPSN(request, promise);
                break;
            case AuthenticationType.XboxLive:
                LoginWithXboxLive(request, promise);
                break;

            // Link types call PlayFab's Link/Add APIs, which act on the player already signed in,
            // so one of the logins must have succeeded first; these requests carry no TitleId.
            case AuthenticationType.LinkCustomId:
                LinkCustomId(request, promise); 
                break; 
            case AuthenticationType.LinkUserEmailPass:
                LinkUserEmailPass(request, promise);
                break;
            case AuthenticationType.LinkFacebook:
                LinkFacebookLogin(request, promise);
                break;
            case AuthenticationType.LinkGoogle:
                LinkGoogleLogin(request, promise);
                break;
            case AuthenticationType.LinkGameCenter:
                LinkGameCenterLogin(request, promise);
                break;
            case AuthenticationType.LinkSteam:
                LinkSteamLogin(request, promise);
                break;
            case AuthenticationType.LinkKongregate:
                LinkKongregateLogin(request, promise);
                break;

            case AuthenticationType.UnlinkCustomId:
                UnlinkCustomId(request, promise);
                break; 

            default:
                promise.Reject(new Exception("Provider does not support this Authentication Request type"));
                break;
        }
        return promise;
    }
    /// <summary>
    /// Forwards a login's combined-info payload to OnDataSet if anything subscribed; with no
    /// subscriber the payload is discarded.
    /// </summary>
    void SetAccountData(GetPlayerCombinedInfoResultPayload payload)
    {
        if (OnDataSet != null)
        {
            OnDataSet(payload);
        }
    }
    /// <summary>
    /// Logs in with the caller-supplied request.Id; CreateAccount = true makes PlayFab create a new
    /// account when none has that custom ID, so the first login also registers the player.
    /// </summary>
    void CustomIdLogin(AuthenticationRequest request, Promise promise)
    {
        LoginWithCustomIDRequest customIDRequest = new LoginWithCustomIDRequest
        {
            TitleId = PlayFabSettings.TitleId,
            CustomId = request.Id,
            InfoRequestParameters = Settings.InfoRequestParams,
            CreateAccount = true
        };
        // On success the provider's listener gets the payload first, then the request's OnDataSet
        // gets the whole login result, and only then does the promise resolve, so promise handlers
        // can rely on both callbacks having run.
        PlayFabClientAPI.LoginWithCustomID(customIDRequest, result =>
        {
            SetAccountData(result.InfoResultPayload);
            if (request.OnDataSet != null)
            {
                request.OnDataSet(result);
            }
            promise.Resolve();
        }, error =>
        {
            // PlayFab errors are wrapped in PlayFabServiceException, whose Message is the PlayFab
            // error report.
            promise.Reject(error.ToException());
        });
    }
    /// <summary>
    /// Same flow as CustomIdLogin, but the custom ID is always this device's
    /// SystemInfo.deviceUniqueIdentifier and request.Id is ignored.
    /// </summary>
    void SilentLogin(AuthenticationRequest request, Promise promise)
    {
        LoginWithCustomIDRequest customIDRequest = new LoginWithCustomIDRequest
        {
            TitleId = PlayFabSettings.TitleId,
            CustomId = SystemInfo.deviceUniqueIdentifier,
            InfoRequestParameters = Settings.InfoRequestParams,
            CreateAccount = true
        };

        PlayFabClientAPI.LoginWithCustomID(customIDRequest, result =>
        {
            SetAccountData(result.InfoResultPayload);
            if (request.OnDataSet != null)
            {
                request.OnDataSet(result);
            }
            promise.Resolve();
        }, error =>
        {
            promise.Reject(error.ToException());
        });
    }
    /// <summary>
    /// Logs in by Android device ID: the ID is request.Id when it is non-empty, otherwise the
    /// device's Settings.Secure android_id read through Unity's Java bridge. For example, Id =
    /// "abc" sends "abc", while Id = null or "" sends the android_id value.
    /// </summary>
    void SilentAndroidLogin(AuthenticationRequest request, Promise promise)
    {
        var customId = SystemInfo.deviceUniqueIdentifier;

        #region Android
        // The Java calls run even when request.Id is set, so an exception anywhere in the bridge
        // rejects the promise and no PlayFab request is sent.
        try
        {
            // Gets the current activity's ContentResolver, which Settings.Secure.getString needs
            // to read android_id.
            AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = up.GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaObject contentResolver = currentActivity.Call<AndroidJavaObject>("getContentResolver");
            AndroidJavaClass secure = new AndroidJavaClass("android.provider.Settings$Secure");
            customId = string.IsNullOrEmpty(request.Id) ? secure.CallStatic<string>("getString", contentResolver, "android_id") : request.Id;
        }
        catch (Exception e)
        {
            promise.Reject(e);
            return;
        }
        #endregion

        // Device model and OS are sent along with the ID; CreateAccount = true registers a new
        // player the first time this ID is seen.
        LoginWithAndroidDeviceIDRequest mobileRequest = new LoginWithAndroidDeviceIDRequest
        {
            TitleId = PlayFabSettings.TitleId,
            AndroidDeviceId = customId,
            AndroidDevice = SystemInfo.deviceModel,
            OS = SystemInfo.operatingSystem,
            InfoRequestParameters = Settings.InfoRequestParams,
            CreateAccount = true
        };

        PlayFabClientAPI.LoginWithAndroidDeviceID(mobileRequest, result =>
        {
            SetAccountData(result.InfoResultPayload);
            if (request.OnDataSet != null)
            {
                request.OnDataSet(result);
            }
            promise.Resolve();
        }, error =>
        {
            promise.Reject(error.ToException());
        });
    }
    /// <summary>
    /// iOS counterpart of the device login, using SystemInfo.deviceUniqueIdentifier as the device
    /// ID with no override from the request.
    /// </summary>
    void SilentIOSLogin(AuthenticationRequest request, Promise promise)
    {
        var customId = SystemInfo.deviceUniqueIdentifier;

        LoginWithIOSDeviceIDRequest mobileRequest = new LoginWithIOSDeviceIDRequest
        {
            TitleId = PlayFabSettings.TitleId,
            DeviceId = customId,
            DeviceModel = SystemInfo.deviceModel,
            OS = SystemInfo.operatingSystem,
            InfoRequestParameters = Settings.InfoRequestParams,
            CreateAccount = true
        };
        PlayFabClientAPI.LoginWithIOSDeviceID(mobileRequest, result =>
        {
            SetAccountData(result.InfoResultPayload);
            if (request.OnDataSet != null)
            {
                request.OnDataSet(result);
            }
            promise.Resolve();
        }, error =>
        {
            promise.Reject(error.ToException());
        });
    }
    /// <summary>
    /// Social and platform logins take their token or ticket from request.AuthTicket (Game Center
    /// uses request.Id, Kongregate both); they set no InfoRequestParameters or CreateAccount and
    /// call only SetAccountData, not request.OnDataSet.
    /// </summary>
    void LoginWithFacebook(AuthenticationRequest request, Promise promise)
    {
        var facebookRequest = new LoginWithFacebookRequest
        {
            TitleId = PlayFabSettings.TitleId,
            AccessToken = request.AuthTicket
        };
        PlayFabClientAPI.LoginWithFacebook(facebookRequest, result =>
        {
            SetAccountData(result.InfoResultPayload);
            promise.Resolve();
        }, error =>
        {
            promise.Reject(error.ToException());
        });
    }
    void LoginWithGoogle(AuthenticationRequest request, Promise promise)
    {
        var googleRequest = new LoginWithGoogleAccountRequest
        {
            TitleId = PlayFabSettings.TitleId,
            AccessToken = request.AuthTicket
        };
        PlayFabClientAPI.LoginWithGoogleAccount(googleRequest, result =>
        {
            SetAccountData(result.InfoResultPayload);
            promise.Resolve();
        }, error =>
        {
            promise.Reject(error.ToException());
        });
    }
    void LoginWithGameCenter(AuthenticationRequest request, Promise promise)
    {
        var gameCenterRequest = new LoginWithGameCenterRequest
        {
            TitleId = PlayFabSettings.TitleId,
            PlayerId = request.Id
        };
        PlayFabClientAPI.LoginWithGameCenter(gameCenterRequest, result =>
        {
            SetAccountData(result.InfoResultPayload);
            promise.Resolve();
        }, error =>
        {
            promise.Reject(error.ToException());
        });
    }
    void LoginWithSteam(AuthenticationRequest request, Promise promise)
    {
        var steamRequest = new LoginWithSteamRequest
        {
            TitleId = PlayFabSettings.TitleId,
            SteamTicket = request.AuthTicket
        };
        PlayFabClientAPI.LoginWithSteam(steamRequest, result =>
        {
            SetAccountData(result.InfoResultPayload);
            promise.Resolve();
        }, error =>
        {
            promise.Reject(error.ToException());
        });
    }
    /// <summary>
    /// Kongregate needs both the user ID from request.Id and the auth ticket from
    /// request.AuthTicket.
    /// </summary>
    void LoginWithKongregate(AuthenticationRequest request, Promise promise)
    {
        var kongregateRequest = new LoginWithKongregateRequest
        {
            TitleId = PlayFabSettings.TitleId,
            KongregateId = request.Id,
            AuthTicket = request.AuthTicket
        };
        PlayFabClientAPI.LoginWithKongregate(kongregateRequest, result =>
        {
            SetAccountData(result.InfoResultPayload);
            promise.Resolve();
        }, error =>
        {
            promise.Reject(error.ToException());
        });
    }
    void LoginWithPSN(AuthenticationRequest request, Promise promise)
    {

    }
    void LoginWithXboxLive(AuthenticationRequest request, Promise promise)
    {

    }
    /// <summary>
    /// Email login with request.Email and request.Password; it signs in an account that already
    /// holds these credentials.
    /// </summary>
    void UserEmailPassLogin(AuthenticationRequest request, Promise promise)
    {
        LoginWithEmailAddressRequest loginWithEmailRequest = new LoginWithEmailAddressRequest
        {
            TitleId = PlayFabSettings.TitleId,
            Email = request.Email,
            Password = request.Password,
            InfoRequestParameters = Settings.InfoRequestParams
        };
        PlayFabClientAPI.LoginWithEmailAddress(loginWithEmailRequest, result =>
        {
            SetAccountData(result.InfoResultPayload);
            promise.Resolve();
        }, error =>
        {
            promise.Reject(error.ToException());
        });
    }
    /// <summary>
    /// Username login against PlayFab's own credentials, using request.Username and
    /// request.Password.
    /// </summary>
    void UserPassLogin(AuthenticationRequest request, Promise promise)
    {
        LoginWithPlayFabRequest playFabRequest = new LoginWithPlayFabRequest
        {
            TitleId = PlayFabSettings.TitleId,
            Username = request.Username,
            Password = request.Password,
            InfoRequestParameters = Settings.InfoRequestParams
        };
        PlayFabClientAPI.LoginWithPlayFab(playFabRequest, result =>
        {
            SetAccountData(result.InfoResultPayload);
            promise.Resolve();
        }, error =>
        {
            promise.Reject(error.ToException());
        });
    }

    /// <summary>
    /// Attaches request.Id as a custom ID to the signed-in account; on success it removes the
    /// Android device link, passes the link result to request.OnDataSet, then resolves.
    /// </summary>
    void LinkCustomId(AuthenticationRequest request, Promise promise)
    {
        var linkCustomId = new LinkCustomIDRequest
        {
            CustomId = request.Id
        };
        PlayFabClientAPI.LinkCustomID(linkCustomId, result =>
        {
            // Runs before the promise resolves but does not wait for PlayFab's unlink answer, so
            // the device link may still exist when promise handlers run.
            UnlinkMobile();
            if (request.OnDataSet != null)
            {
                request.OnDataSet(result);
            }
            promise.Resolve();
        }, error =>
        {
            promise.Reject(error.ToException());
        });
    }

    /// <summary>
    /// Removes a custom ID from the signed-in account; no device unlink or data callback follows.
    /// </summary>
    void UnlinkCustomId(AuthenticationRequest request, Promise promise)
    {
        var unLinkCustomId = new UnlinkCustomIDRequest
        {
            CustomId = request.Id
        };
        PlayFabClientAPI.UnlinkCustomID(unLinkCustomId, result =>
        {
            promise.Resolve();
        }, error =>
        {
            promise.Reject(error.ToException());
        });
    }

    /// <summary>
    /// Adds username, email and password credentials to the signed-in account through
    /// AddUsernamePassword, then drops the Android device link.
    /// </summary>
    void LinkUserEmailPass(AuthenticationRequest request, Promise promise)
    {
        var addUserPassRequest = new AddUsernamePasswordRequest
        {
            Email = request.Email,
            Username = request.Username,
            Password = request.Password,
        };
        PlayFabClientAPI.AddUsernamePassword(addUserPassRequest, result =>
        {
            UnlinkMobile();
            promise.Resolve();
        }, error =>
        {
            promise.Reject(error.ToException());
        });
    }
    /// <summary>
    /// The Facebook, Google, Game Center, Steam and Kongregate link methods share one pattern: send
    /// the link request built from the request's ticket or ID, on success unlink the Android device
    /// and resolve, and on failure reject with the wrapped PlayFab error.
    /// </summary>
    void LinkFacebookLogin(AuthenticationRequest request, Promise promise)
    {
        var linkFacebookRequest = new LinkFacebookAccountRequest
        {
            AccessToken = request.AuthTicket,
        };
        PlayFabClientAPI.LinkFacebookAccount(linkFacebookRequest, result =>
        {
            UnlinkMobile();
            promise.Resolve();
        }, error =>
        {
            promise.Reject(error.ToException());
        });
    }
    void LinkGoogleLogin(AuthenticationRequest request, Promise promise)
    {
        var linkGoogleRequest = new LinkGoogleAccountRequest
        {
            AccessToken = request.AuthTicket
        };
        PlayFabClientAPI.LinkGoogleAccount(linkGoogleRequest, result =>
        {
            UnlinkMobile();
            promise.Resolve();
        }, error =>
        {
            promise.Reject(error.ToException());
        });
    }
    void LinkGameCenterLogin(AuthenticationRequest request, Promise promise)
    {
        var linkGameCenterRequest = new LinkGameCenterAccountRequest
        {
            GameCenterId = request.Id
        };
        PlayFabClientAPI.LinkGameCenterAccount(linkGameCenterRequest, result =>
        {
            UnlinkMobile();
            promise.Resolve();
        }, error =>
        {
            promise.Reject(error.ToException());
        });
    }
    void LinkSteamLogin(AuthenticationRequest request, Promise promise)
    {
        var linkSteamRequest = new LinkSteamAccountRequest
        {
            SteamTicket = request.AuthTicket
        };
        PlayFabClientAPI.LinkSteamAccount(linkSteamRequest, result =>
        {
            UnlinkMobile();
            promise.Resolve();
        }, error =>
        {
            promise.Reject(error.ToException());
        });
    }
    void LinkKongregateLogin(AuthenticationRequest request, Promise promise)
    {
        var linkKongregateRequest = new LinkKongregateAccountRequest
        {
            AuthTicket = request.AuthTicket,
            KongregateId = request.Id
        };
        PlayFabClientAPI.LinkKongregate(linkKongregateRequest, result =>
        {
            UnlinkMobile();
            promise.Resolve();
        }, error =>
        {
            promise.Reject(error.ToException());
        });
    }

    /// <summary>
    /// Reads the android_id the same way as SilentAndroidLogin, ignoring request.Id, and asks
    /// PlayFab to unlink that Android device ID from the signed-in account. The ID read here
    /// matches the one used at login only when that login did not override it with request.Id.
    /// </summary>
    private void UnlinkMobile()
    {
        var customId = SystemInfo.deviceUniqueIdentifier;

        #region Android
        try
        {
            AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = up.GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaObject contentResolver = currentActivity.Call<AndroidJavaObject>("getContentResolver");
            AndroidJavaClass secure = new AndroidJavaClass("android.provider.Settings$Secure");
            customId = secure.CallStatic<string>("getString", contentResolver, "android_id");
        }
        catch (Exception)
        {
            // No Android player, so there is no Android device link to remove.
            return;
        }
        #endregion

        var unLinkAndroid = new UnlinkAndroidDeviceIDRequest
        {
            AndroidDeviceId = customId
        };
        // Both callbacks are null, so the outcome of the unlink is neither observed nor reported
        // to the caller's promise.
        PlayFabClientAPI.UnlinkAndroidDeviceID(unLinkAndroid, null, null);
    }
}
