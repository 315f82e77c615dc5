/*
 * Declares the StrangeIoC signal types that carry PlayFab requests and results between game code
 * and the commands that send them. Each class is an empty subclass whose only job is to be a
 * distinct type, because injection and command binding look signals up by type. That is why ten
 * login response signals share LoginResult yet stay separate classes: one instance per type keeps
 * each login's listeners apart.
 */
using PlayFab.ClientModels;
using strange.extensions.signal.impl;

// Request signals: each carries the PlayFab request; PlayFabBindingsFactory binds the ones the game dispatches to
// a command that calls PlayFabClientAPI and dispatches the matching response signal.
public class ExecuteCloudScriptSignal : Signal<ExecuteCloudScriptRequest> {}
public class GetUserInventorySignal : Signal<GetUserInventoryRequest> {}
public class ConsumeItemSignal : Signal<ConsumeItemRequest> {}
public class UpdateUserDataSignal : Signal<UpdateUserDataRequest> {}
/// <summary>
/// Create binds this signal and the ones below it, down to LinkCustomIDSignal, to no command, so
/// dispatching them does nothing unless a listener sends the request itself.
/// </summary>
public class PurchaseItemSignal : Signal<PurchaseItemRequest> {}
public class MatchmakeSignal : Signal<MatchmakeRequest> {}
public class UpdateUserTitleDisplayNameSignal : Signal<UpdateUserTitleDisplayNameRequest> {}
public class UpdatePlayerStatisticsSignal : Signal<UpdatePlayerStatisticsRequest> {}
public class GetCloudScriptUrlSignal : Signal<GetCloudScriptUrlRequest> {}
public class RunCloudScriptSignal : Signal<RunCloudScriptRequest> {}
public class LinkCustomIDSignal : Signal<LinkCustomIDRequest> {}
public class LoginWithSteamSignal : Signal<LoginWithSteamRequest> {}
public class LoginWithPlayFabSignal : Signal<LoginWithPlayFabRequest> {}

// Response signals.
public class UpdateUserTitleDisplayNameResponseSignal : Signal<UpdateUserTitleDisplayNameResult> {}
public class LoginWithAndroidDeviceIDResponseSignal : Signal<LoginResult> {}
public class LoginWithCustomIDResponseSignal : Signal<LoginResult> {}
public class LoginWithEmailAddressResponseSignal : Signal<LoginResult> {}
public class LoginWithFacebookResponseSignal : Signal<LoginResult> {}
public class LoginWithGameCenterResponseSignal : Signal<LoginResult> {}
public class LoginWithGoogleAccountResponseSignal : Signal<LoginResult> {}
public class LoginWithIOSDeviceIDResponseSignal : Signal<LoginResult> {}
public class LoginWithKongregateResponseSignal : Signal<LoginResult> {}
public class LoginWithPlayFabResponseSignal : Signal<LoginResult> {}
public class LoginWithSteamResponseSignal : Signal<LoginResult> {}
/// <summary>
/// The types Create binds do not include these last three response signals, so they are only
/// injectable if some other binding provides them.
/// </summary>
public class RegisterPlayFabUserResponseSignal : Signal<RegisterPlayFabUserResult> {}
public class AddUsernamePasswordResponseSignal : Signal<AddUsernamePasswordResult> {}
public class GetPhotonAuthenticationTokenResponseSignal : Signal<GetPhotonAuthenticationTokenResult> {}
