/*
 * Testing panel for minigames. Each view toggle is bound to the minigame at the same index in the
 * manager and locks or unlocks it by title. A force toggle swaps the reels between rigged symbol
 * lists from the view and a normally dealt deck. The same delegates created at registration are
 * kept so they can be detached on removal. Cloud script helpers grant test XP or boost items on
 * the server.
 */
using Zalvelix;
using Zalvelix.ZalneZo.Behaviours;
using Zalvelix.ZalneZo.Models;

using PlayFab;
using PlayFab.ClientModels;

using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TMPro;

using ValraRia.Extensions;

using System.Collections.Generic;

using strange.extensions.mediation.impl;

public class MiniGameTestingMediator : Mediator
{
    [Inject]
    public MiniGameTestingView View { get; set; }

    [Inject]
    public GameStateChangeSignal GameStateChangeSignal { get; set; }

	[Inject]
	public ExecuteCloudScriptSignal ExecuteCloudScriptSignal { get; set; }

    [Inject]
    public UpdatePlayerStatisticsSignal UpdatePlayerStatisticsSignal { get; set; }

    [Inject]
    public ReelManager ReelManager { get; set; }

    [Inject]
    public ReelDealer ReelDealer { get; set; }

    [Inject]
    public CoreSlotsSettings CoreSlotsSettings { get; set; }

    [Inject]
    public MiniGamesManager MiniGamesManager { get; set; }

    [Inject]
    public CasinoHouse CasinoHouse { get; set; }

    [Inject]
    public SplashScreenServicer SplashScreenServicer { get; set; }

    [Inject("MiniGameXPTestMessage")]
    public SplashScreenData MiniGameXPTestMessage { get; set; }

	public bool BonusLikly = false;

	/// <summary>
	/// Stores each toggle's delegate, because RemoveListener needs the exact instance that was
	/// added and lambdas cannot be recreated to match.
	/// </summary>
	private Dictionary<Toggle, UnityAction<bool>> onToggleMappings = new Dictionary<Toggle, UnityAction<bool>>();

	/// <summary>
	/// Toggle i is paired with MiniGamesManager[i], so the manager must hold at least as many
	/// minigames as the view has toggles.
	/// </summary>
	public override void OnRegister()
	{
		// Add minigame toglging to minigamtesting ui based on minigames in container
		for (int i = 0; i < View.MinigameToggles.Length; i++)
		{
			var container = MiniGamesManager[i];
			var toggle = View.MinigameToggles[i];
			var title = container.MinigameSettings.MiniGameTitle;
			// The title is a fresh local in each iteration, so every lambda captures its own
			// minigame's title.
			UnityAction<bool> onToggle = (unlocked) =>
			{
				ToggleMiniLocked(title, unlocked);
			};
			toggle.onValueChanged.AddListener(onToggle);
			onToggleMappings[toggle] = onToggle;

			// Set text as well
			TMP_Text text = toggle.GetComponentInChildren<TMP_Text>();
			text.text = title;
		}

		View.ForceMinigame.onValueChanged.AddListener(ToggleForceMiniGames);
		GameStateChangeSignal.AddListener(UpdateUIFromState);

		base.OnRegister();
	}

	public override void OnRemove()
	{
		GameStateChangeSignal.RemoveListener(UpdateUIFromState);
		View.ForceMinigame.onValueChanged.RemoveListener(ToggleForceMiniGames);
		// Destroyed toggles are skipped. For live ones, the stored delegate is detached and its
		// mapping dropped.
		for (int i = 0; i < View.MinigameToggles.Length; i++)
		{
			var container = MiniGamesManager[i];
			var toggle = View.MinigameToggles[i];
			if (!toggle)
			{
				continue;
			}
			var title = container.MinigameSettings.MiniGameTitle;
			var onToggle = onToggleMappings[toggle];
			toggle.onValueChanged.RemoveListener(onToggle);
			onToggleMappings.Remove(toggle);
		}

		base.OnRemove();
	}

	/// <summary>
	/// The toggle's checked state means unlocked, so it is inverted into the manager's locked flag.
	/// </summary>
	private void ToggleMiniLocked(string miniGameTitle, bool unlocked)
	{
		MiniGamesManager.SetMinigameLocked(miniGameTitle, !unlocked);
	}

	/// <summary>
	/// When on, reel i takes View.RiggedSlots[i].slotIds as its symbols. When off, the payline
	/// index is restored from the house and a deck is dealt for the resulting reel sizes.
	/// </summary>
	private void ToggleForceMiniGames(bool forceMinigames)
	{
		if (forceMinigames)
		{
			int reelCount = View.RiggedSlots.Length;
			int[][] riggedReelSymbols = new int[reelCount][];
			for (int i = 0; i < reelCount; i++)
			{
				riggedReelSymbols[i] = View.RiggedSlots[i].slotIds;
			}
			ReelManager.SetReelSymbols(riggedReelSymbols);
		}
		else
		{
			// The payline index is reset before reel sizes are read, since GetReelSizes is read
			// from the same settings object.
			CoreSlotsSettings.PaylineIndex = CasinoHouse.LineIndex;
			int[] newReels = CoreSlotsSettings.GetReelSizes();
			int[][] reelSymbols = ReelDealer.BuildDeck(newReels);
			ReelManager.SetReelSymbols(reelSymbols);
		}
	}

	/// <summary>
	/// Sends the XP testing script through the signal rather than directly, then shows the test
	/// splash message.
	/// </summary>
	private void GiveXP()
	{
		ExecuteCloudScriptRequest Request = new ExecuteCloudScriptRequest();
		Request.FunctionName = "SetXPForTesting";
		Request.FunctionParameter = new Dictionary<string, object>();
		Request.GeneratePlayStreamEvent = true;

		ExecuteCloudScriptSignal.Dispatch(Request);
        SplashScreenServicer.Display(MiniGameXPTestMessage);
    }

    /// <summary>
    /// Sends the item id and amount to the reward script, calling PlayFab directly with a success
    /// callback that does nothing.
    /// </summary>
    private void GiveBoosts(string boostID, int amount)
    {
        ExecuteCloudScriptRequest Request = new ExecuteCloudScriptRequest();
        Request.FunctionName = "GrantMiniGameReward";
        Request.FunctionParameter = new Dictionary<string, object>();
        ((Dictionary<string, object>)Request.FunctionParameter)["ItemId"] = boostID;
        ((Dictionary<string, object>)Request.FunctionParameter)["Amount"] = amount;
        Request.GeneratePlayStreamEvent = true;

        PlayFabClientAPI.ExecuteCloudScript(Request, (ExecuteCloudScriptResult result) => { }, PlayFabErrorHandler.HandlePlayFabError);
    }

    public void UpdateUIFromState(int ID)
	{
	}
}
