/*
 * Wires PlayFab client calls into StrangeIoC's signal and command system. Create registers every
 * signal type as one shared cross-context instance, and maps each request signal to a command, so
 * it must run before any of these signals is injected or dispatched. When a request signal is
 * dispatched, its command receives the dispatched request by injection. The generic base command
 * stays alive until PlayFab answers. It then either releases itself and dispatches the result on
 * the response signal, or reports the error and fails. Each concrete command only chooses which
 * PlayFabClientAPI method sends the request.
 */
using System;
using PlayFab;
using PlayFab.ClientModels;
using strange.extensions.command.api;
using strange.extensions.command.impl;
using strange.extensions.injector.api;
using strange.extensions.signal.impl;

/// <summary>
/// Binds the PlayFab request signals the game dispatches to commands that call PlayFabClientAPI, and the
/// response signals they answer on. Every signal is a cross-context singleton, so scenes loaded later share them.
/// </summary>
public static class PlayFabBindingsFactory
{
    public static void Create(ICommandBinder commandBinder, IInjectionBinder injectionBinder)
    {
        // bind first registers the signal for injection as one singleton, so the instance that is
        // injected is also the one that triggers the command, and then it returns the command
        // binding so the caller can chain To<T>().
        Func<Type, ICommandBinding> bind = type =>
        {
            // CrossContext lets contexts created later inject this same instance rather than
            // making their own.
            injectionBinder.Bind(type).ToSingleton().CrossContext();
            return commandBinder.Bind(type);
        };

        // Dispatching any of these signals with its request runs the paired command, and the
        // command sends that request and answers on its response signal.
        bind(typeof(ExecuteCloudScriptSignal)).To<ExecuteCloudScriptCommand>();
        bind(typeof(GetUserInventorySignal)).To<GetUserInventoryCommand>();
        bind(typeof(ConsumeItemSignal)).To<ConsumeItemCommand>();
        bind(typeof(UpdateUserDataSignal)).To<UpdateUserDataCommand>();
        bind(typeof(LoginWithAndroidDeviceIDSignal)).To<LoginWithAndroidDeviceIDCommand>();
        bind(typeof(LoginWithIOSDeviceIDSignal)).To<LoginWithIOSDeviceIDCommand>();
        bind(typeof(LoginWithCustomIDSignal)).To<LoginWithCustomIDCommand>();
        bind(typeof(LoginWithEmailAddressSignal)).To<LoginWithEmailAddressCommand>();
        bind(typeof(LoginWithFacebookSignal)).To<LoginWithFacebookCommand>();
        bind(typeof(LoginWithGameCenterSignal)).To<LoginWithGameCenterCommand>();
        bind(typeof(LoginWithGoogleAccountSignal)).To<LoginWithGoogleAccountCommand>();
        bind(typeof(LoginWithKongregateSignal)).To<LoginWithKongregateCommand>();
        bind(typeof(LoginWithPlayFabSignal)).To<LoginWithPlayFabCommand>();
        bind(typeof(LoginWithSteamSignal)).To<LoginWithSteamCommand>();

        // Injected but sent by hand (the callers call PlayFabClientAPI themselves), or answered by the commands above.
        foreach (var type in new[] {
            typeof(LinkCustomIDSignal), typeof(PurchaseItemSignal), typeof(MatchmakeSignal), typeof(UpdateUserTitleDisplayNameSignal),
            typeof(UpdatePlayerStatisticsSignal), typeof(GetCloudScriptUrlSignal), typeof(RunCloudScriptSignal),
            typeof(ExecuteCloudScriptResponseSignal), typeof(GetUserInventoryResponseSignal), typeof(ConsumeItemResponseSignal),
            typeof(UpdateUserDataResponseSignal), typeof(PurchaseItemResponseSignal), typeof(MatchmakeResponseSignal),
            typeof(UpdateUserTitleDisplayNameResponseSignal), typeof(GetCloudScriptUrlResponseSignal), typeof(RunCloudScriptResponseSignal),
            typeof(LoginWithAndroidDeviceIDResponseSignal), typeof(LoginWithIOSDeviceIDResponseSignal), typeof(LoginWithCustomIDResponseSignal),
            typeof(LoginWithEmailAddressResponseSignal), typeof(LoginWithFacebookResponseSignal), typeof(LoginWithGameCenterResponseSignal),
            typeof(LoginWithGoogleAccountResponseSignal), typeof(LoginWithKongregateResponseSignal), typeof(LoginWithPlayFabResponseSignal),
            typeof(LoginWithSteamResponseSignal) })
            bind(type);
    }
}

/// <summary>
/// Sends the injected request; on success dispatches the result on the response signal.
/// </summary>
public abstract class PlayFabCommand<TRequest, TResult, TResponseSignal> : Command where TResponseSignal : Signal<TResult>
{
    /// <summary>
    /// Injected from the signal's dispatched argument before Execute runs.
    /// </summary>
    [Inject] public TRequest Request { get; set; }
    /// <summary>
    /// This is the singleton that Create binds, so listeners in any context receive the result.
    /// </summary>
    [Inject] public TResponseSignal ResponseSignal { get; set; }

    /// <summary>
    /// Implementations pass both callbacks to the matching PlayFabClientAPI call without changing
    /// them, and PlayFab invokes one of them when it answers.
    /// </summary>
    protected abstract void Send(TRequest request, Action<TResult> onResult, Action<PlayFabError> onError);

    public override void Execute()
    {
        // Retain keeps the command open after Execute returns, because the answer arrives
        // asynchronously; without it the command would finish before either callback ran.
        Retain();
        // On success, Release comes before Dispatch, so the command has ended before listeners
        // run. On error, the shared handler reports the error and Fail ends the command without
        // dispatching, so listeners of the response signal get nothing.
        Send(Request, result => { Release(); ResponseSignal.Dispatch(result); },
            error => { PlayFabErrorHandler.HandlePlayFabError(error); Fail(); });
    }
}

/// <summary>
/// Each concrete command fixes the request, result and response signal types, and forwards to the
/// PlayFabClientAPI method of the same name.
/// </summary>
public class ExecuteCloudScriptCommand : PlayFabCommand<ExecuteCloudScriptRequest, ExecuteCloudScriptResult, ExecuteCloudScriptResponseSignal>
{
    protected override void Send(ExecuteCloudScriptRequest r, Action<ExecuteCloudScriptResult> ok, Action<PlayFabError> err) { PlayFabClientAPI.ExecuteCloudScript(r, ok, err); }
}

public class GetUserInventoryCommand : PlayFabCommand<GetUserInventoryRequest, GetUserInventoryResult, GetUserInventoryResponseSignal>
{
    protected override void Send(GetUserInventoryRequest r, Action<GetUserInventoryResult> ok, Action<PlayFabError> err) { PlayFabClientAPI.GetUserInventory(r, ok, err); }
}

public class ConsumeItemCommand : PlayFabCommand<ConsumeItemRequest, ConsumeItemResult, ConsumeItemResponseSignal>
{
    protected override void Send(ConsumeItemRequest r, Action<ConsumeItemResult> ok, Action<PlayFabError> err) { PlayFabClientAPI.ConsumeItem(r, ok, err); }
}

/// <summary>
/// The result reaches UpdateUserDataResponseSignal, which Create binds among its injected
/// singletons.
/// </summary>
public class UpdateUserDataCommand : PlayFabCommand<UpdateUserDataRequest, UpdateUserDataResult, UpdateUserDataResponseSignal>
{
    protected override void Send(UpdateUserDataRequest r, Action<UpdateUserDataResult> ok, Action<PlayFabError> err) { PlayFabClientAPI.UpdateUserData(r, ok, err); }
}
