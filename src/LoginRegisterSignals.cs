/*
 * Signals that carry collected login or register form data, a failure error, or a bare success
 * notice between views and handlers.
 */
using Obnerex;
using strange.extensions.signal.impl;

public class LoginDataCollectedSignal : Signal<LoginData>
{

}

public class RegisterDataCollectedSignal : Signal<RegisterData>
{

}

public class LoginRegisterFailedSignal : Signal<ObnerexApiError>
{

}

public class LoginRegisterSuccessSignal : Signal
{

}
