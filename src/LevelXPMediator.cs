/*
 * Keeps the level display and XP slider in step with the server. On registration it computes the
 * slider range locally from title leveling data and stored user statistics. Later it sends cloud
 * script requests, one on the first inventory response and one on each winning spin. The shared
 * result handler then updates level, slider and listeners. The LoginBonusCall flag carries which
 * kind of request produced the response.
 */
using PlayFab;
using PlayFab.ClientModels;

using TMPro;

using UnityEngine;
using UnityEngine.UI;

using Zalvelix.Extensions;

using System.Collections.Generic;

using strange.extensions.mediation.impl;
using Zalvelix;

public class LevelXPMediator : Mediator
{
    [Inject]
    public LevelXPView View { get; set; }

    [Inject]
    public GetCloudScriptUrlSignal GetCloudScriptUrlSignal { get; set; }

    [Inject]
    public RunCloudScriptSignal RunCloudScriptSignal { get; set; }

    [Inject]
    public ExecuteCloudScriptSignal ExecuteCloudScriptSignal { get; set; }

    [Inject]
    public ExecuteCloudScriptResponseSignal ExecuteCloudScriptResponseSignal { get; set; }

    [Inject]
    public GetCloudScriptUrlResponseSignal GetCloudScriptUrlResponseSignal { get; set; }

    [Inject]
    public RunCloudScriptResponseSignal RunCloudScriptResponseSignal { get; set; }

    [Inject]
    public OnSpinSignal OnSpinSignal { get; set; }

	[Inject]
	public OnLevelChangeSignal OnLevelChangeSignal { get; set; }

    [Inject]
    public GetUserInventoryResponseSignal GetUserInventoryResponseSignal { get; set; }

    [Inject]
    public PlayFabDataStore PlayFabDataStore { get; set; }

    private TextChangeAnimation levelTextAnimation;
    private TextChangeAnimation xpTextAnimation;

	/// <summary>
	/// Set just before each request is sent and read in HandleResult, so it reflects the most
	/// recently sent request type.
	/// </summary>
	bool LoginBonusCall = true;

    public override void OnRegister()
    {
        // AddOnce means the login bonus check runs only for the first inventory response after
        // registration.
        GetUserInventoryResponseSignal.AddOnce(CheckForLogInBonuses);
        OnSpinSignal.AddListener(CheckIfThisIsAThresholdWin);

        base.OnRegister();
        // Runs after base registration, so the slider shows locally computed values until the
        // first cloud script result replaces them.
        SetLevelSliderPercentage();
    }

    public override void OnRemove()
    {
        GetUserInventoryResponseSignal.RemoveListener(CheckForLogInBonuses);
        OnSpinSignal.RemoveListener(CheckIfThisIsAThresholdWin);
        base.OnRemove();
    }

    public virtual void CheckForLogInBonuses(GetUserInventoryResult result)
    {
        LoginBonusCall = true;
        ExecuteCloudScriptRequest Request = new ExecuteCloudScriptRequest();
        Request.FunctionName = "CheckForLogInBonuses";
        Request.FunctionParameter = new Dictionary<string, object>();
        Request.GeneratePlayStreamEvent = true;

        PlayFabClientAPI.ExecuteCloudScript(Request, HandleResult, PlayFabErrorHandler.HandlePlayFabError);
    }

	public virtual void CheckIfThisIsAThresholdWin(SpinResultsData spinResultsData)
	{
		Debug.Log("CheckIfThisIsAThresholdWin");
		// Spins with zero winnings send no request.
		if (spinResultsData.Winnings != 0)
        {
			LoginBonusCall = false;
			ExecuteCloudScriptRequest Request = new ExecuteCloudScriptRequest();
			Request.FunctionName = "CheckIfThisIsAThresholdWin";
			Request.FunctionParameter = new Dictionary<string, object>();
			((Dictionary<string, object>)Request.FunctionParameter)["WinAmount"] = spinResultsData.Winnings;
			Request.GeneratePlayStreamEvent = true;

			PlayFabClientAPI.ExecuteCloudScript(Request, HandleResult, PlayFabErrorHandler.HandlePlayFabError);
        }
	}

    /// <summary>
    /// Called with the result of either cloud script. The View check uses Unity's object test, so a
    /// destroyed view also stops processing. It parses the result, dispatches the level change
    /// together with the request-type flag, then sets the slider range from the level data the
    /// server returned.
    /// </summary>
    public void HandleResult(ExecuteCloudScriptResult executeCloudScriptResult)
    {
        if (!View)
        {
            Debug.Log("No View");
            return;
        }
		LoginBonusResult loginBonusResult = JsonWrapperExtensions.PlayfabJsonToObject<LoginBonusResult>(executeCloudScriptResult);

        OnLevelChangeSignal.Dispatch(LoginBonusCall, loginBonusResult.CurrentLevel, loginBonusResult);

		View.LevelUI.SetTargetValue(loginBonusResult.CurrentLevel);

        int minXP = loginBonusResult.CurrentLevelData.rangeStart;
        int maxXP = loginBonusResult.CurrentLevelData.rangeEnd;
        int currentXP = loginBonusResult.CurrentXP;

        if (View.XPSlider)
        {
            View.XPSlider.minValue = minXP;
            View.XPSlider.maxValue = maxXP;
            View.XPSlider.value = currentXP;
        }
    }

    private void SetLevelSliderPercentage()
    {
		// The leveling table must contain both keys read below, since the indexer is used rather
		// than a lookup that tolerates absence.
		Dictionary<string, float> levelingTable = PlayFabDataStore.TitleData["LevelingInfo"].PlayfabJsonToObject<Dictionary<string, float>>();

		float xpStartRange = levelingTable["xpStartRange"];
        float xpLevelIncreasePercent = levelingTable["xpLevelIncreasePercent"];

		//Get User XP
		int playerLevel = 1;
		int XP = 0;

        PlayFabDataStore.UserStatistics.TryGetValue("PlayerLevel", out playerLevel);
        PlayFabDataStore.UserStatistics.TryGetValue("XP", out XP);

        // Each level's range starts where the previous one ended and grows by the percentage. For
        // example, with start 100, increase 0.5 and level 3, the steps are 0–100, then 100–150,
        // then 150–225. A level of 1 or lower skips the loop, giving 0 to the start value.
        int xpRangeMin = 0;
        int xpRangeMax = (int)xpStartRange;
        for (int x = 1; x < playerLevel; x++)
        {
            xpRangeMin = xpRangeMax;
            xpRangeMax = Mathf.RoundToInt(xpRangeMax + (xpRangeMax * xpLevelIncreasePercent));
        }       

        if (View.LevelUI)
        {
            View.LevelUI.SetCurrentValue(playerLevel);
        }
        if(View.XPSlider)
        {
			View.XPSlider.minValue = xpRangeMin;
            View.XPSlider.maxValue = xpRangeMax;
            View.XPSlider.value = XP;
        } 
    }
}
