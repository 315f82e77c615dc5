/*
 * Loads PlayFab title data once a chosen feature is ready and hands it to the bound settings
 * objects. AfterBind creates the OnTitleDataSet promise, waits on waitForFeature and then requests
 * the title data. On success, OnGetTitleData passes the data to CoreSlotsSettings,
 * HelpMenuSettings and TournamentData before resolving the promise. Each feature in
 * stallFeaturesTillReady has the promise added as a dependency, so it waits for that data. Nothing
 * is requested when no IDependencyService is bound.
 */
namespace Zalvelix.ZalneZo.Context
{
	using RSG;
	using strange.extensions.context.impl;
	using Zalvelix.Extensions.Services.api;
	using Zalvelix.Extensions.Services.Unity;
	using Zalvelix.Seed.Context;
	using Zalvelix.Seed.Settings;

	using PlayFab;
	using PlayFab.ClientModels;
	using RSG.Promises;
	using UnityEngine;

	public class TitleContextPlugin : ContextPlugin
	{
	    [Tooltip("Designate which feature the should we wait to be ready before we Load the TitleData")]
	    public DependencyFeatureData waitForFeature;

	    [Tooltip("Designate which features the should wait for the MinigameData to load")]
	    public DependencyFeatureData[] stallFeaturesTillReady;

	    public override IPromise AfterBind(StandardContext ctx)
	    {
	        var dependency = ctx.InjectionBinder.GetInstance<IDependencyService>();
	        if (dependency != null)
	        {
	            var OnTitleDataSet = new Promise();
	            OnTitleDataSet.WithName("OnTitleDataSet");

	            // Title data is requested only after waitForFeature is ready. Errors go to
	            // the error handler and then reject OnTitleDataSet.
	            dependency.WaitFor(this.waitForFeature).Then(() =>
	            {
	                // No Keys are set, so PlayFab returns all title data entries.
	                PlayFabClientAPI.GetTitleData(new GetTitleDataRequest(),
	                    (result) =>
	                    {
	                        this.OnGetTitleData(result, ctx, OnTitleDataSet);
	                    },
	                (error) =>
	                {
	                    PlayFabErrorHandler.HandlePlayFabError(error);
	                    OnTitleDataSet.Reject(new System.Exception(error.GenerateErrorReport()));
	                });
	            }).CatchAndDone();

	            // Registered right away, before the request returns, so the stalled features wait
	            // from the start.
	            for (int i = 0; i < this.stallFeaturesTillReady.Length; i++)
	            {
	                var deps = this.stallFeaturesTillReady[i];
	                dependency.IncludeDependencyFor(deps, OnTitleDataSet);
	            }
	        }

	        return base.AfterBind(ctx);
	    }

	    private void OnGetTitleData(GetTitleDataResult result, StandardContext ctx, Promise OnTitleDataSet)
	    {
	        // If the check on this fails when the response arrives, nothing is applied and
	        // OnTitleDataSet stays pending.
	        if (!this) return;

	        var coreSettings    = ctx.InjectionBinder.GetInstance<CoreSlotsSettings>();
	        var helpMenu        = ctx.InjectionBinder.GetInstance<HelpMenuSettings>();
	        
	        // Each consumer is optional; missing ones are skipped and the promise still resolves.
	        if (coreSettings != null)
	        {
	            coreSettings.SetData(result.Data);
	        }

	        if (helpMenu != null)
	        {
	            helpMenu.SetData(result.Data);
	        }

	        var tournamentSettings = ctx.InjectionBinder.GetInstance<TournamentData>();
	
	        if (tournamentSettings != null)
	        {
	            tournamentSettings.SetData(result.Data);
	        }
	
	        // Resolved only after every SetData call, so features waiting on it see the settings
	        // filled.
	        OnTitleDataSet.Resolve();
	    }
	}
}
