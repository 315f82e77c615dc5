using BE;
using System;
using UnityEngine;
using UnityEngine.UI;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using strange.extensions.injector.api;
using ValraRia.MonoBehaviours;
using ValraRia.UI;
using TMPro;

public class CoreSlotsView : SceneSlotGame
{
    [Header("Core Slots View Data")]
    public string GameTitle;
    public string SceneMusicName = "BG_MUSIC";
    public Color ButtonInteractableTextColor;
    public Color ButtonNONInteractableTextColor;

    public ScreenShakeAnimation ScreenShakeAnimation;
    public ButtonPulseAnimation ButtonPulseAnimation;

    [Header("Payout Groups Panel")]
    [Tooltip("Controls the UI of the Payout Groups button states")]
    public SwitchBehaviour PayoutGroupSwitch;
    public PayoutGroupView[] PayoutGroupViews;


    [Header("Nudge UI Panel")]
    public NudgeView NudgeView; //without this there are no nudges...

    [Header("Boosts UI Panel")]
    public BoostView BoostView;

    [Header("Skills Timer Panel")]
    public Animator timerAnimator;
    public InterpelatedTextCounter TimerUI;
    public SkillBasedInfoView SkillBasedInfoView;

    [Header("Bets Panel")]
    public TextMeshProUGUI BetButtonText;
    public TextMeshProUGUI PaylinesButtonText;
    [Tooltip("Controls the UI of the Payline states")]
    public SwitchBehaviour PaylinesSwitch; //a switch puts simple visual changes WITHOUT relying on looking up a screen looking at text
    //switches are controlled in by paylines1,3,5 so if you break the pattern you will screw it up.

    [Header("Spin Button Panel")]
    public TextMeshProUGUI SpinButtonText;
    [Tooltip("Controls the UI State of the Spin button as we go through the various gameStates. Note: some slot games don't show a visible change so the this field is optional.")]
    public SwitchBehaviour SpinButtonSwitch; //replaces SpinButtonText... The button will gray out differently for these states

    #region routed Signals
    [Inject] public MainButtonPressSignal MainButtonPressSignal { get; set; }
    [Inject] public PayoutGroupPressSignal PayoutGroupPressSignal { get; set; }
    [Inject] public ShowWindowSignal ShowWindowSignal { get; set; }
    [Inject] public ToggleLineSlideMenuSignal ToggleLineSlideMenuSignal { get; set; }
    [Inject] public UseBoostSignal UseBoostSignal { get; set; }
    [Inject] public SelectBetSignal SelectBetSignal { get; set; }
    [Inject] public UpdateBetSignal UpdateBetSignal { get; set; }
    [Inject] public UpdatePaylineSignal UpdatePaylineSignal { get; set; }
    #endregion routed Signals

    #region Onclicks

    /// <summary>
    /// Works to show the help for every slot game by overriding the virtuality of the base class
    /// </summary>
    public void OnHelpMenu()
    {
        ShowWindowSignal.Dispatch("HelpMenuWindow");
    }

    /// <summary>
    /// Works to show the shop in every slot game by overriding the virtuality of the base class
    /// </summary>
    public override void OnButtonShop()
    {
        ShowWindowSignal.Dispatch("StoreWindow");
    }

    /// <summary>
    /// deprecated. was used for a now removed feature.
    /// </summary>
    [Obsolete("this onclick is depreciated")]
    public void OnSymbolClicked(int id)
    {
    }

    //onclick
    public void OnMainButtonPress()
    {
        MainButtonPressSignal.Dispatch();
    }

    //onclick
    public void OnPayoutGroupPress(int payoutGroupInd)
    {
        PayoutGroupPressSignal.Dispatch(payoutGroupInd);
    }

    //onclick
    public void OnBoostPress(int boostID)
    {
        UseBoostSignal.Dispatch(boostID);
    }

    //onclick: a bet menu entry, and the bet and line steppers
    public void OnSelectBet(int betIndex) { SelectBetSignal.Dispatch(betIndex); }
    public void OnUpdateBet(bool increase) { UpdateBetSignal.Dispatch(increase); }
    public void OnUpdatePayline(bool increase) { UpdatePaylineSignal.Dispatch(increase); }
    #endregion Onclicks

    /// <summary>
    /// Override to handle spin button, and stop button enable cases
    /// </summary>
    public override void ButtonEnable(bool interactable)
    {
        if (btnLines) btnLines.interactable = interactable;
        if (btnBet) btnBet.interactable = interactable;

        // Every payout group view follows the interactable state here.
        for (int i = 0; i < PayoutGroupViews.Length; i++)
        {
            PayoutGroupViews[i].SetInteractible(interactable);
        }

        // Both the paylines text and the bet text take the same color as the button state.
        var buttonNON_activatedTextColor = interactable ? ButtonInteractableTextColor : ButtonNONInteractableTextColor;
        TextMeshProUGUI buttonTextToUpdate = PaylinesButtonText;
        PaylinesButtonText.color = buttonNON_activatedTextColor;

        buttonTextToUpdate = BetButtonText;
        buttonTextToUpdate.color = buttonNON_activatedTextColor;
    }


    public void EnableNudgeVisuals(bool enabled)
    {
        var top = NudgeView.TopReviewArrows;
        var bottom = NudgeView.BottomReviewArrows;

        for (int i = 0; i < top.Length; i++)
        {
            if (!top[i]) continue;
            // Only arrow state slot 0 is set.
            top[i].SetArrowState(0, enabled ? NudgeIconState.Enabled : NudgeIconState.Disabled);
        }

        for (int i = 0; i < bottom.Length; i++)
        {
            if (!bottom[i]) continue;
            bottom[i].SetArrowState(0, enabled ? NudgeIconState.Enabled : NudgeIconState.Disabled);
        }
    }

    /// <summary>
    /// Arrows past the end of raise or lower, or with a null array, are disabled.
    /// </summary>
    public void EnableNudgeVisuals(bool[] raise, bool[] lower)
    {
        var top = NudgeView.TopReviewArrows;
        var bottom = NudgeView.BottomReviewArrows;

        for (int i = 0; i < top.Length; i++)
        {
            if (!top[i]) continue;
            bool raiseArrow = raise != null && i < raise.Length ? raise[i] : false;
            top[i].SetArrowState(0, raiseArrow ? NudgeIconState.Enabled : NudgeIconState.Disabled);
        }

        for (int i = 0; i < bottom.Length; i++)
        {
            if (!bottom[i]) continue;
            bool lowerArrow = lower != null && i < lower.Length ? lower[i] : false;
            bottom[i].SetArrowState(0, lowerArrow ? NudgeIconState.Enabled : NudgeIconState.Disabled);
        }
    }

    /// <summary>
    /// Refreshes the base slot game UI.
    /// </summary>
    public void UpdateUI(CoreSlotsSettings CoreSlotsSettings)
    {
        base.UpdateUI();
    }
}
