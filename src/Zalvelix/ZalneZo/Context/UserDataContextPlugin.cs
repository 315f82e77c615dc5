/*
 * After binding, waits for one chosen feature through the dependency service, then requests the
 * player's user data from PlayFab. It copies the last scores, the win flags and the last win
 * amount into the injected CoreSlotsSettings. A promise created here resolves when that copy is
 * done, or rejects on a request error, and every feature in stallFeaturesTillReady is made to
 * depend on it so those features wait for the user data. Without a dependency service, nothing is
 * requested or stalled.
 */
using Zalvelix.Seed.Context;
using UnityEngine;
using RSG;
using PlayFab;
using Zalvelix.Extensions.Services;
using PlayFab.ClientModels;
using PlayFab.Internal;
using PlayFab.Json;


namespace Zalvelix.ZalneZo.Context
{
    public class UserDataContextPlugin : ContextPlugin
    {
        [SerializeField, Tooltip("Designate which feature the should we wait to be ready before we Load the TitleData")]
        public Zalvelix.Extensions.Services.Unity.DependencyFeatureData waitForFeature;

        [SerializeField, Tooltip("Designate which features the should wait for the MinigameData to load")]
        public Zalvelix.Extensions.Services.Unity.DependencyFeatureData[] stallFeaturesTillReady;


        public override IPromise AfterBind(StandardContext ctx)
        {
            var service = ctx.InjectionBinder.GetInstance<Zalvelix.Extensions.Services.api.IDependencyService>();

            if(service != null)
            {
                Promise OnUserDataSet = new Promise();
                OnUserDataSet.WithName("OnUserDataSet");

                service.WaitFor(waitForFeature).Then(() => 
                {
                    GetUserDataRequest request = new GetUserDataRequest();
                    // On a request error, the error goes to the shared handler and the promise is
                    // rejected with the report text, so dependent features see a failure instead
                    // of waiting forever.
                    PlayFabClientAPI.GetUserData(request, (result) => OnSetUserData(result, ctx, OnUserDataSet), (error) =>
                    {
                        PlayFabErrorHandler.HandlePlayFabError(error);
                        OnUserDataSet.Reject(new System.Exception(error.GenerateErrorReport()));
                    });

                }).CatchAndDone();

                // Dependencies are registered right away, before the request completes, so the
                // listed features cannot become ready first.
                for(int i = 0; i < stallFeaturesTillReady.Length; ++i)
                {
                    var feature = stallFeaturesTillReady[i];
                    service.IncludeDependencyFor(feature, OnUserDataSet);
                }
            }

            return base.AfterBind(ctx);
        }

        public void OnSetUserData(GetUserDataResult result, StandardContext ctx, Promise OnUserDataSet)
        {
            // Unity's overloaded bool check is false once this plugin is destroyed, so a late
            // response is dropped and the promise is never resolved.
            if (!this)
            {
                return;
            }

            UserDataRecord temp = null;
            var data = result.Data;
            CoreSlotsSettings slotsettings = ctx.InjectionBinder.GetInstance<CoreSlotsSettings>();

            //Resets since there's no way to tell If a value came back null
            slotsettings.Scores = new int[5];
            // Defaults are five zero scores, five false flags and a zero win amount, kept for any
            // key the response omits.
            slotsettings.ScoreWasPartOfWin = new bool[5];
            slotsettings.LastWinAmount = 0;


            if (data.TryGetValue("ScoresFromLastFive", out temp))
            {
                // Scores are parsed with PlayFab's API serializer strategy, while the flags use
                // the default one.
                slotsettings.Scores = JsonWrapper.DeserializeObject<int[]>(temp.Value, PlayFabUtil.ApiSerializerStrategy);
            }

            if (data.TryGetValue("ScoreWasPartOfWin", out temp))
            {
                slotsettings.ScoreWasPartOfWin = JsonWrapper.DeserializeObject<bool[]>(temp.Value);
            }

            if (data.TryGetValue("LastWinAmount", out temp))
            {
                // A non-integer value throws FormatException before Resolve, leaving the promise
                // pending.
                slotsettings.LastWinAmount = int.Parse(temp.Value);
            }
            OnUserDataSet.Resolve();
        }
    }
}
