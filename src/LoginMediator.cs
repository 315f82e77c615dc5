/*
 * Drives the login and registration panels of one window and turns what the player types into
 * signals for the account layer. Input listeners copy each field into loginData or registerData as
 * it changes. The login and register buttons validate those objects, raise LockOut and dispatch
 * them, and LoginRegisterFailedSignal or LoginRegisterSuccessSignal lowers LockOut again. Once the
 * view's dependency resolves, a first-time player is logged in as a device-only guest without
 * seeing the form. SetUIState swaps the visible panel and carries the typed email and password
 * across, and closing the window before any login quits the application.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using strange.extensions.context.api;
using strange.extensions.pool.api;
using UnityEngine.UI.Extensions;
using UnityEngine.UI;
using Zalvelix.Extensions.Services.api;
using Obnerex;
using Zalvelix.AudioServices;

public class LoginMediator : LobbyWindowMediator
{
    /// <summary>
    /// Login payload reused for every dispatch; only the typing listeners, OnShow and
    /// InitialGuestLogin write it, and ValidateLoginInput reads this object rather than the input
    /// fields.
    /// </summary>
    private LoginData loginData = new LoginData();
    /// <summary>
    /// Registration payload filled field by field by the register input listeners and cleared in
    /// OnShow; ValidateRegisterInput checks this object, not the view.
    /// </summary>
    private RegisterData registerData = new RegisterData();
    /// <summary>
    /// Default clears the login form, while Login and Register each copy email and password from
    /// the other panel so text typed on one carries over.
    /// </summary>
    private enum UIState { Default, Login, Register }
    [Inject] public LoginView View { get; set; }
    [Inject] public LoginDataCollectedSignal LoginDataCollectedSignal { get; set; }
    [Inject] public ShowWindowSignal ShowWindowSignal { get; set; }
    [Inject] public HideWindowSignal HideWindowSignal { get; set; } 
    [Inject] public RegisterDataCollectedSignal RegisterDataCollectedSignal { get; set; }
    [Inject] public LoginRegisterFailedSignal LoginRegisterFailedSignal { get; set; }
    [Inject] public LoginRegisterSuccessSignal LoginRegisterSuccessSignal { get; set; }
    [Inject] public CoreSlotsSettings CoreSlotsSettings { get; set; }
    [Inject] public IDependencyService DependencyService { get; set; }
    [Inject] public AccountService AccountService { get; set; }
    [Inject] public PlayFabDataStore PlayFabDataStore { get; set; }
    
    public override void OnRegister()
    {

        View.LoginEmailInput.onValueChanged.AddListener(OnLoginUsernameChanged);
        View.LoginPasswordInput.onValueChanged.AddListener(OnLoginPasswordChanged);
        View.GoToCreateAccountButton.onClick.AddListener(ToRegisterButtonOnClick);
        View.LoginButton.onClick.AddListener(LoginButtonOnClick);

        View.RegisterEmailInput.onValueChanged.AddListener(OnRegisterUsernameChanged);
        View.RegisterPasswordInput.onValueChanged.AddListener(OnRegisterPasswordChanged);
        View.RegisterFirstName.onValueChanged.AddListener(OnFirstNameChanged);
        View.RegisterLastName.onValueChanged.AddListener(OnLastNameChanged);
        View.TermsLink.onClick.AddListener(TermsLinkOnClick);
        View.RegisterGoToLoginButton.onClick.AddListener(ToLoginButtonOnClick);
        View.RegisterButton.onClick.AddListener(RegisterButtonOnClick);

        View.Close.onClick.AddListener(Close);

        // Both handlers take the same signal, so every failure writes its message to the login and
        // the register error text and lowers LockOut either way.
        LoginRegisterFailedSignal.AddListener(ErrorOnLogin);
        LoginRegisterFailedSignal.AddListener(ErrorOnRegister);

        LoginRegisterSuccessSignal.AddListener(OnLoginRegisterSuccess);

        // Runs only after the view's dependency resolves; with login checked, a first login goes
        // straight to a guest login, while a returning player has the form hidden until OnShow
        // enables it again.
        DependencyService.WaitFor(View.Dependency).Then(() => 
        {
            if (AccountService.LoginChecked)
            {
                if (CoreSlotsSettings.FirstLogin)
                {
                    InitialGuestLogin();
                }
                else
                {
                    View.InnerContent.SetActive(false);
                }
            }
            else
            {
                Debug.Log("AccountService.LoginChecked == false");
            }
        });

        base.OnRegister();
    }

    /// <summary>
    /// Removes exactly the listeners OnRegister added, one for one, so a removed mediator gets no
    /// more input or signal callbacks.
    /// </summary>
    public override void OnRemove()
    {
        View.LoginEmailInput.onValueChanged.RemoveListener(OnLoginUsernameChanged);
        View.LoginPasswordInput.onValueChanged.RemoveListener(OnLoginPasswordChanged);
        View.GoToCreateAccountButton.onClick.RemoveListener(ToRegisterButtonOnClick);
        View.LoginButton.onClick.RemoveListener(LoginButtonOnClick);

        View.RegisterEmailInput.onValueChanged.RemoveListener(OnRegisterUsernameChanged);
        View.RegisterPasswordInput.onValueChanged.RemoveListener(OnRegisterPasswordChanged);
        View.RegisterFirstName.onValueChanged.RemoveListener(OnFirstNameChanged);
        View.RegisterLastName.onValueChanged.RemoveListener(OnLastNameChanged);
        View.TermsLink.onClick.RemoveListener(TermsLinkOnClick);
        View.RegisterGoToLoginButton.onClick.RemoveListener(ToLoginButtonOnClick);
        View.RegisterButton.onClick.RemoveListener(RegisterButtonOnClick);
        
        View.Close.onClick.RemoveListener(Close);
        LoginRegisterFailedSignal.RemoveListener(ErrorOnLogin);
        LoginRegisterFailedSignal.RemoveListener(ErrorOnRegister);

        LoginRegisterSuccessSignal.RemoveListener(OnLoginRegisterSuccess);


        base.OnRemove();
    }

    private void SetUIState(UIState uiState)
    {
        // Read on every state change, so the link opened by TermsLinkOnClick follows the current
        // title data.
        View.TermsURL = PlayFabDataStore.TitleData["TermsURL"];

        switch (uiState)
        {
            case UIState.Default:
                View.LockOut.SetActive(false);
                View.LoginEmailInput.text = string.Empty;
                View.LoginPasswordInput.text = string.Empty;
                View.LoginErrorText.text = string.Empty;
                ToggleCanvasGroup(View.RegisterCanvasGroup, false);
                ToggleCanvasGroup(View.LoginCanvasGroup, true);
                break;
            case UIState.Login:
                View.LockOut.SetActive(false);
                View.LoginErrorText.text = string.Empty;
                // Going back to login prefills it from the register panel, e.g. an address typed
                // during registration appears in the login email input.
                View.LoginEmailInput.text = View.RegisterEmailInput.text;
                View.LoginPasswordInput.text = View.RegisterPasswordInput.text;
                ToggleCanvasGroup(View.RegisterCanvasGroup, false);
                ToggleCanvasGroup(View.LoginCanvasGroup, true);
                break;
            case UIState.Register:
                View.LockOut.SetActive(false);
                View.RegisterErrorText.text = string.Empty;
                View.RegisterEmailInput.text = View.LoginEmailInput.text;
                View.RegisterPasswordInput.text = View.LoginPasswordInput.text;
                // Acceptance is reset on every entry to the register panel, so
                // ValidateRegisterInput demands the toggle again each time.
                View.TermsToggle.SetValue(false);
                ToggleCanvasGroup(View.RegisterCanvasGroup, true);
                ToggleCanvasGroup(View.LoginCanvasGroup, false);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Closing is allowed only after a login: a logged-in player just hides the window, anyone else
    /// ends the application.
    /// </summary>
    protected override void Close()
    {
        base.Close();

        if(AccountService.UserLoggedIn)
        {
            View.LockOut.SetActive(false);
            HideWindowSignal.Dispatch("LoginWindow");
        }
        else
        {
            Application.Quit();
        }

    }

    /// <summary>
    /// First-login path: a device-only request with no username or password, sent without showing
    /// the form or raising LockOut.
    /// </summary>
    private void InitialGuestLogin()
    {
        Debug.Log("InitialGuestLogin()");
        loginData.DeviceOnly = true;
        loginData.Username = null;
        loginData.Password = null;
        LoginDataCollectedSignal.Dispatch(loginData);
    }
    /// <summary>
    /// Resets both payloads to a guest login with no credentials, shows the default login panel,
    /// and re-enables InnerContent, which the dependency callback in OnRegister may have hidden.
    /// </summary>
    public override void OnShow()
    {
        Debug.Log("LoginMediator OnShow()");
        View.LockOut.SetActive(false);
        loginData.DeviceOnly = true;
        loginData.Username = null;
        loginData.Password = null;
        registerData.Email = null;
        registerData.FirstName = null;
        registerData.LastName = null;
        registerData.Password = null;

        SetUIState(UIState.Default);
        HideWindowSignal.Dispatch("SplashScreen");

        View.InnerContent.SetActive(true);

        base.OnShow();
    }

    /// <summary>
    /// Handles a successful login or registration by unlocking the form, clearing the splash and
    /// login windows and opening the main menu.
    /// </summary>
    private void OnLoginRegisterSuccess()
    {
        View.LockOut.SetActive(false);
        HideWindowSignal.Dispatch("SplashScreen");

        HideWindowSignal.Dispatch("LoginWindow");
        ShowWindowSignal.Dispatch("MainMenu");
    }

    // Login Functions
    private void LoginButtonOnClick()
    {
        // Invalid input leaves a message in LoginErrorText and dispatches nothing.
        if (!ValidateLoginInput()) return;

        // LockOut stays up until ErrorOnLogin, ErrorOnRegister or OnLoginRegisterSuccess turns it
        // off; DeviceOnly is cleared so the typed credentials are sent instead of a guest login.
        View.LockOut.SetActive(true);          
        loginData.DeviceOnly = false;
        LoginDataCollectedSignal.Dispatch(loginData);
    }
    private void ToRegisterButtonOnClick()
    {
        SetUIState(UIState.Register);
    }

    private void ErrorOnLogin(ObnerexApiError error)
    {
        View.LoginErrorText.text = error.message;
        View.LockOut.SetActive(false);
    }

    /// <summary>
    /// Checks email before password and reports only the first missing one, so an empty Username
    /// gives the email message even when Password is also empty.
    /// </summary>
    private bool ValidateLoginInput()
    {
        View.LoginErrorText.text = string.Empty;
        if (string.IsNullOrEmpty(loginData.Username))
        {
            //set error message
            View.LoginErrorText.text = "Email Required";
            return false;
        }
        if (string.IsNullOrEmpty(loginData.Password))
        {
            //set error message
            View.LoginErrorText.text = "Password Required";
            return false;
        }
        return true;
    }
    private void OnLoginUsernameChanged(string val)
    {
        loginData.Username = val;
    }
    private void OnLoginPasswordChanged(string val)
    {
        loginData.Password = val;
    }

    // Start of Register Functions
    private void RegisterButtonOnClick()
    {
        // Same pattern as login: validate, lock the form, then dispatch registerData; a failure
        // comes back through ErrorOnRegister.
        if (!ValidateRegisterInput()) return;

        View.LockOut.SetActive(true);
        loginData.DeviceOnly = false;
        RegisterDataCollectedSignal.Dispatch(registerData);
    }

    private void ToLoginButtonOnClick()
    {
        SetUIState(UIState.Login);
    }

    private void TermsLinkOnClick()
    {
        Application.OpenURL(View.TermsURL);
    }

    private void ErrorOnRegister(ObnerexApiError error)
    {
        View.RegisterErrorText.text = error.message;
        View.LockOut.SetActive(false);
    }

    /// <summary>
    /// Checks fields in a fixed order and stops at the first failure: the email must contain an @,
    /// both names must be non-empty, the password needs at least three characters and the terms
    /// toggle must be on; for example a password "ab" fails as too short while "abc" passes.
    /// </summary>
    private bool ValidateRegisterInput()
    {
        View.RegisterErrorText.text = string.Empty;
        if (string.IsNullOrEmpty(registerData.Email) || !registerData.Email.Contains("@"))
        {
            //set error message
            View.RegisterErrorText.text = "Email Required";
            return false;
        }
        if (string.IsNullOrEmpty(registerData.FirstName) || registerData.FirstName.Length == 0)
        {
            //set error message
            View.RegisterErrorText.text = "First Name Required";
            return false;
        }
        if (string.IsNullOrEmpty(registerData.LastName) || registerData.LastName.Length == 0)
        {
            //set error message
            View.RegisterErrorText.text = "Last Name Required";
            return false;
        }
        if (string.IsNullOrEmpty(registerData.Password) || registerData.Password.Length < 3)
        {
            //set error message
            View.RegisterErrorText.text = "Password Too Short";
            return false;
        }

        if ( ! View.TermsToggle.isOn)
        {
            View.RegisterErrorText.text = "Terms and Conditions";
            return false;
        }

        return true;
    }
    private void OnRegisterUsernameChanged(string val)
    {
        registerData.Email = val;
    }
    private void OnRegisterPasswordChanged(string val)
    {
        registerData.Password = val;
    }
    private void OnFirstNameChanged(string val)
    {
        registerData.FirstName = val;
    }
    private void OnLastNameChanged(string val)
    {
        registerData.LastName = val;
    }


    /// <summary>
    /// Hides a panel by making it transparent and also turning off interaction and raycast
    /// blocking, so the hidden panel cannot take clicks meant for the visible one.
    /// </summary>
    private void ToggleCanvasGroup(CanvasGroup a_canvasGroup, bool a_on)
    {
        a_canvasGroup.alpha = a_on ? 1 : 0;
        a_canvasGroup.interactable = a_on;
        a_canvasGroup.blocksRaycasts = a_on;
    }
}
