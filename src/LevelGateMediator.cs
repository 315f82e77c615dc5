/*
 * Enables or locks each scene-loading button by comparing the player's level with per-scene
 * requirements read as JSON from title data, and labels each button with the level it needs. It
 * runs once on register and again after each login or registration signal.
 */
using System.Collections.Generic;
using Zalvelix.Extensions;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;

public class LevelGateMediator : Mediator
{
    private Dictionary<string, int> levelRequirements;
    private int currentLevel = 1;

    [Inject]
    public LevelGateView View { get; set; }

    [Inject]
    public PlayFabDataStore PlayFabDataStore { get; set; }

    [Inject]
    public LoginRegisterSuccessSignal LoginRegisterSuccessSignal { get; set; }

    public override void OnRegister()
    {
        base.OnRegister();
        LoginRegisterSuccessSignal.AddListener(ApplyLevelGates);
        ApplyLevelGates();
    }

    public override void OnRemove()
    {
        LoginRegisterSuccessSignal.RemoveListener(ApplyLevelGates);
        base.OnRemove();
    }

    private void ApplyLevelGates()
    {
        // The out argument always replaces the field's starting value of 1, whether or not the
        // statistic is found.
        PlayFabDataStore.UserStatistics.TryGetValue("PlayerLevel", out currentLevel);
         
        string levelRequirementsData;
        // Without this title data entry the buttons keep whatever state they already had.
        if (PlayFabDataStore.TitleData.TryGetValue("SlotsLevelRequirement", out levelRequirementsData))
        {
            levelRequirements = levelRequirementsData.PlayfabJsonToObject<Dictionary<string, int>>();

            View.SceneLoaders.ForEach(ProcessSceneLoadingButton);
        }
       
    }

    private void ProcessSceneLoadingButton(KeyValuePair<string, Button> kvp)
    {
        int requiredLevel = 0;
        // A scene with no entry gets requiredLevel 0 from the dictionary lookup.
        levelRequirements.TryGetValue(kvp.Key, out requiredLevel);
        var sceneLoadingButtonNotice = kvp.Value.GetComponentInChildren<CanvasGroup>();
        var sceneLoadingButtonNoticeText = kvp.Value.GetComponentInChildren<TMPro.TMP_Text>();

        // Level 4 against a requirement of 6 gives false: the button is disabled, its notice alpha
        // is 1 and it reads "Unlocks at Level 6". At level 6 or higher the notice alpha is 0.
        bool allowInteractableState = currentLevel >= requiredLevel;

        kvp.Value.interactable = allowInteractableState;

        if (sceneLoadingButtonNotice)
        {
            sceneLoadingButtonNotice.alpha = allowInteractableState
                ? 0
                : 1;
        }

        if (sceneLoadingButtonNoticeText)
        {
            sceneLoadingButtonNoticeText.SetText("Unlocks at Level {0}", requiredLevel);
        }
    }
}
