/*
 * Mediates the main menu window: it starts the lobby music, routes its three buttons to window
 * signals, and shows itself once the view's dependency resolves for a returning player whose login
 * has been checked. Showing hides the splash screen and shows the top bar, and removing the
 * mediator hides the top bar again, so the two windows come and go together.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using strange.extensions.context.api;
using strange.extensions.pool.api;
using Zalvelix.Extensions.Services.api;
using Zalvelix.AudioServices;

public class MainMenuMediator : WindowMediator
{
    [Inject]
    public MainMenuView View { get; set; }

    [Inject]
    public CheckLoginStatusSignal CheckLoginStatusSignal { get; set; }
    [Inject]
    public ShowWindowSignal ShowWindowSignal { get; set; }
    [Inject]
    public HideWindowSignal HideWindowSignal { get; set; }
    [Inject]
    public GameSettings GameSettings { get; set; }
    [Inject]
    public IDependencyService DependencyService { get; set; }

    [Inject]
    public CoreSlotsSettings CoreSlotsSettings { get; set; }
    [Inject]
    public AccountService AccountService { get; set; }
    [Inject]
    public AudioService AudioService { get; set; }
    public override void OnRegister()
    {
        // Music starts at registration, before the dependency wait, so it plays even when the menu
        // stays hidden for a first login.
        AudioService.PlayStaticClip("Music", "LOBBY_MUSIC");
        View.ProfileButton.onClick.AddListener(ProfileButtonOnClick);
        View.GCNAccountButton.onClick.AddListener(GCNAccountButtonOnClick);
        View.LargeCallToButton.onClick.AddListener(LargeCallToButtonOnClick);


        // OnShow is called directly here rather than through a window signal, and only when login
        // is checked and this is not a first login.
        DependencyService.WaitFor(View.Dependency).Then(() => {

            if (AccountService.LoginChecked)
            {
                if (CoreSlotsSettings.FirstLogin)
                {

                }
                else
                {
                    OnShow();
                }
            }
        });

        base.OnRegister();
    }

    public override void OnRemove()
    {
        View.ProfileButton.onClick.RemoveListener(ProfileButtonOnClick);
        View.GCNAccountButton.onClick.RemoveListener(GCNAccountButtonOnClick);
        View.LargeCallToButton.onClick.RemoveListener(LargeCallToButtonOnClick);

        HideWindowSignal.Dispatch("Topbar");
        base.OnRemove();
    }

    private void LargeCallToButtonOnClick()
    {
        // With no "ObnerexID" stored, the player has no linked account yet and is sent to log in
        // instead of to the account window.
        if(string.IsNullOrEmpty(PlayerPrefs.GetString(AccountService.ObnerexIDKey)))
        {
            ShowWindowSignal.Dispatch("LoginWindow");    
        }
        else
        {
            ShowWindowSignal.Dispatch("GSAccountWindow");
        }    
    }

    public override void OnShow()
    {
        View.InnerContent.SetActive(true);

        HideWindowSignal.Dispatch("SplashScreen");
        ShowWindowSignal.Dispatch("Topbar");

        SetupCallToActionButtons();
        
    }

    private void SetupCallToActionButtons()
    {
        View.LargeCallToButton.gameObject.SetActive(true);
    
    }

    /// <summary>
    /// The profile and account buttons open their windows unconditionally; only the large
    /// call-to-action button checks for a stored ID first.
    /// </summary>
    private void ProfileButtonOnClick()
    {
        ShowWindowSignal.Dispatch("ProfileWindow");
    }

    private void GCNAccountButtonOnClick()
    {
        ShowWindowSignal.Dispatch("GSAccountWindow");
    }
}
