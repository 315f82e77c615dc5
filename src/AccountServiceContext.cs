/*
 * Registers the account service and its signals with the injection context, then connects them
 * before launch. BindComponents binds the scene's AccountService instance across contexts, binds
 * the CombinedDataFetched feature under that name, and binds the account signals as commands.
 * AfterBind resolves that same instance, passes it the login timeout, subscribes its handlers to
 * the login, register, status-check and item-consumption signals, and lets it finish its own
 * binding. UnbindComponents removes commands and runs the service's own teardown before the base
 * plugin's.
 */
using DG.Tweening;
using Firebase.Extensions;
using Zalvelix.Extensions;
using Zalvelix.Extensions.Services.Firebase;
using Zalvelix.Extensions.Services.Unity;
using Zalvelix.Seed.Context;
using PlayFab;
using PlayFab.ClientModels;
using PlayFab.ProfilesModels;
using Torrolix.Kylin;
using RSG;
using strange.extensions.command.api;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using ValraRia;
using ValraRia.Utilities;
using ValraRia.Demystify;

public class AccountServiceContext : ContextPlugin
{
    public AccountService AccountService;

    [Tooltip("Designate which feature we wait to be ready before we show the login window")]
    public DependencyFeatureData WaitForFeature;    

    /// <summary>
    /// Bound under the name "CombinedDataFetched", so consumers must request it by that name to
    /// receive this instance.
    /// </summary>
    public DependencyFeatureData CombinedDataFetched;

    /// <summary>
    /// Only read in AfterBind, where it is copied onto the service, so changing it after binding
    /// does not reach the service.
    /// </summary>
    public float LoginTimeOut = 15;

    public override IPromise BindComponents(StandardContext ctx)
    {
        // CrossContext lets other contexts resolve this one AccountService instance, not only this
        // context.
        ctx.InjectionBinder.Bind<AccountService>().ToValue(AccountService).CrossContext();

        ctx.InjectionBinder.Bind<DependencyFeatureData>().ToValue(CombinedDataFetched).ToName("CombinedDataFetched");        

        ctx.CommandBinder.Bind<ObnerexLoginReady>();
        ctx.CommandBinder.Bind<CheckLoginStatusSignal>();
        ctx.CommandBinder.Bind<LoginDataCollectedSignal>();
        ctx.CommandBinder.Bind<RegisterDataCollectedSignal>();
        ctx.CommandBinder.Bind<LoginRegisterFailedSignal>();
        ctx.CommandBinder.Bind<LoginRegisterSuccessSignal>();
        ctx.CommandBinder.Bind<VirtualCurrencyChangedSignal>();
        ctx.CommandBinder.Bind<ObnerexCurrencyChangedSignal>();
        ctx.CommandBinder.Bind<TransferFundsCompleteSignal>();
        ctx.CommandBinder.Bind<CatalogLoadedSignal>();
        ctx.CommandBinder.Bind<PlayFabUserDataLoadedSignal>();
        ctx.CommandBinder.Bind<PlayFabUserStatisticsLoadedSignal>();
        ctx.CommandBinder.Bind<TitleDataFetchedSignal>();
        ctx.CommandBinder.Bind<UserVirtualGoodGrantedSignal>();
        ctx.CommandBinder.Bind<TermsUpdateSignal>();
        return base.BindComponents(ctx);
    }

    public override IPromise AfterBind(StandardContext ctx)
    {
        // Resolves the value bound in BindComponents, so BindComponents must run first; the result
        // is the AccountService field itself.
        var account = ctx.InjectionBinder.GetInstance<AccountService>();
        account.LoginTimeOut = LoginTimeOut;

        // Listeners are attached before account.AfterBind runs, so signals dispatched during that
        // call already reach the service's handlers.
        ctx.InjectionBinder.GetInstance<LoginDataCollectedSignal>().AddListener(account.OnLoginDataCollected);
        ctx.InjectionBinder.GetInstance<RegisterDataCollectedSignal>().AddListener(account.OnRegisterDataCollected);
        ctx.InjectionBinder.GetInstance<CheckLoginStatusSignal>().AddListener(account.CheckLoginStatus);
        ctx.InjectionBinder.GetInstance<ConsumeItemResponseSignal>().AddListener(account.OnVirtualGoodConsumed);

        account.AfterBind(ctx);
        return base.AfterBind(ctx);
    }

    public override void UnbindComponents(StandardContext ctx)
    {
        ctx.CommandBinder.Unbind<ObnerexLoginReady>();
        ctx.CommandBinder.Unbind<CheckLoginStatusSignal>();
        ctx.CommandBinder.Unbind<LoginDataCollectedSignal>();
        ctx.CommandBinder.Unbind<RegisterDataCollectedSignal>();
        ctx.CommandBinder.Unbind<LoginRegisterFailedSignal>();
        ctx.CommandBinder.Unbind<LoginRegisterSuccessSignal>();
        ctx.CommandBinder.Unbind<VirtualCurrencyChangedSignal>();
        ctx.CommandBinder.Unbind<ObnerexCurrencyChangedSignal>();
        ctx.CommandBinder.Unbind<TransferFundsCompleteSignal>();
        
        // The service tears down its own bindings before the base plugin's teardown runs.
        ctx.InjectionBinder.GetInstance<AccountService>().UnbindComponents(ctx);


        base.UnbindComponents(ctx);
    }

}
