/*
 * Decides at registration whether the splash content is visible: shown for a first login or when
 * no user is logged in, hidden for a returning logged-in user.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using strange.extensions.context.api;
using strange.extensions.pool.api;
using Zalvelix.Extensions.Services.api;

public class SplashScreenMediator : WindowMediator
{
    [Inject]
    public SplashScreenView View { get; set; }

    [Inject]
    public CoreSlotsSettings CoreSlotsSettings { get; set; }
    [Inject]
    public IDependencyService DependencyService { get; set; }
    [Inject]
    public AccountService AccountService { get; set; }
    public override void OnRegister()
    {
        // If login has not been checked yet, InnerContent keeps whatever state the view already
        // had.
        if (AccountService.LoginChecked)
        {
            if (CoreSlotsSettings.FirstLogin)
            {
                View.InnerContent.SetActive(true);
            }
            else
            {
                if (AccountService.UserLoggedIn)
                {
                    View.InnerContent.SetActive(false);
                }
                else
                {
                    View.InnerContent.SetActive(true);
                }
            }
        }

        base.OnRegister();
    }
}
