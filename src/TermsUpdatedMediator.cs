/*
 * Runs the updated-terms window, where the player must accept the terms before the login
 * completes. Toggling the checkbox raises LockOut and hands the choice to AccountService; the
 * resulting TermsUpdateSignal, heard only while the window is shown, syncs the toggle and, once
 * terms are accepted, finishes the login and hides the window. Closing the window quits the
 * application.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using strange.extensions.context.api;
using strange.extensions.pool.api;
using Zalvelix.Extensions.Services.api;

using UnityEngine.UI;

using TMPro;

public class TermsUpdatedMediator : LobbyWindowMediator
{
    [Inject]
    public TermsUpdatedView View { get; set; }
    [Inject]
    public AccountService AccountService { get; set; }
    [Inject]
    public CoreSlotsSettings CoreSlotsSettings { get; set; }

    [Inject]
    public HideWindowSignal HideWindowSignal { get; set; }
    [Inject]
    public ShowWindowSignal ShowWindowSignal { get; set; }
    [Inject]
    public TermsUpdateSignal TermsUpdateSignal { get; set; }
    [Inject]
    public LoginRegisterSuccessSignal LoginRegisterSuccessSignal { get; set; }
    [Inject]
    public PlayFabDataStore PlayFabDataStore { get; set; }

    public override void OnRegister()
    {  
        
        View.TermsToggle.onValueChanged.AddListener(TermsOnValueChanged);
        View.TermsLink.onClick.AddListener(TermsLinkOnClick);
        View.CloseButton.onClick.AddListener(Close);
        View.ModalButton.onClick.AddListener(Close);

        View.LockOut.SetActive(false);

        base.OnRegister();
    }

    public override void OnRemove()
    {       
        View.TermsToggle.onValueChanged.RemoveListener(TermsOnValueChanged);
        View.TermsLink.onClick.RemoveListener(TermsLinkOnClick);
        View.CloseButton.onClick.RemoveListener(Close);
        View.ModalButton.onClick.RemoveListener(Close);
        base.OnRemove();
    }

    public override void OnShow()
    {
        // Subscribed in OnShow and removed in OnHide, so terms updates are handled only while this
        // window is visible.
        TermsUpdateSignal.AddListener(OnTermsUpdated);
        View.TermsURL = PlayFabDataStore.TitleData["TermsURL"];
        SetTermsToggleState();
        base.OnShow();
    }

    public override void OnHide()
    {
        TermsUpdateSignal.RemoveListener(OnTermsUpdated);
        base.OnHide();
    }

    protected override void Close()
    {
        // Both close controls end the application, so the terms cannot be dismissed without
        // accepting them.
        Application.Quit();
        base.Close();
    }

    private void OnTermsUpdated()
    {
        View.LockOut.SetActive(false);
        SetTermsToggleState();
        if(AccountService.TermsAccepted)
        {
            // Acceptance ends first-login mode, marks the user logged in, announces success, which
            // LoginMediator answers by opening the main menu, and resolves the OnLoggedIn promise
            // for anything waiting on login.
            CoreSlotsSettings.FirstLogin = false;
            AccountService.UserLoggedIn = true;
            LoginRegisterSuccessSignal.Dispatch();
            PlayFabDataStore.OnLoggedIn.Promise.Resolve();
            HideWindowSignal.Dispatch("TermsUpdated");
        }
        
    }

    private void SetTermsToggleState()
    {
        if(AccountService.TermsAccepted)
        {
            View.TermsToggle.SetValue(true);
        }
        else
        {
            View.TermsToggle.SetValue(false);
        }
    }

    private void TermsOnValueChanged(bool newValue)
    {
        // LockOut stays up until OnTermsUpdated runs, which also resets the toggle to
        // AccountService.TermsAccepted.
        View.LockOut.SetActive(true);
        AccountService.ToggleTerms(newValue);
    }

    private void TermsLinkOnClick()
    {
        Application.OpenURL(View.TermsURL);
    }
}
