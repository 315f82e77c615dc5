/*
 * Drives the best-nudge hint for the reels through a hint button, the per-reel up and down review
 * arrows, and the reel backgrounds. Game state changes enable or disable the hint. Pressing the
 * hint asks ReelJudge for the last best nudge path, shows that path on the arrows, blocks spinning
 * and tints the backgrounds. Update then runs a timer from _timeAtBestNudge: while it lasts the
 * backgrounds fade toward the hint color, and when it ends the arrows are hidden, the hint is
 * re-armed and spinning is re-enabled, after which the backgrounds fade back. Arrow presses are
 * forwarded to the raise and lower reel signals.
 */
using System.Collections.Generic;
using System.Text;
using Zalvelix.ZalneZo.api;
using Zalvelix.ZalneZo.Behaviours;
using Zalvelix.ZalneZo.Mediators;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.Events;

public class NudgeMediator : Mediator
{
    //configuration variables
    private bool _bestNudgeClicked = false;
    /// <summary>
    /// Taken from the first reel background in OnRegister and used as the resting color every
    /// background fades back to.
    /// </summary>
    private Color _colorOfBGAtStart;
    private List<CanvasGroup> _arrows = new List<CanvasGroup>();

    //component state variables
    private float _timeAtBestNudge = -float.MaxValue;

    //the state of the code
    public enum BestHintNudgeState {HINT, HINT_DEACTIVATED, BEST_NUDGE, BEST_NUDGE_DEACTIVATED}
    /// <summary>
    /// NudgeHintBestPressed acts only while this is BEST_NUDGE; OnGameStateChange and the timeout
    /// in Update set it back to BEST_NUDGE.
    /// </summary>
    public BestHintNudgeState _bestHintNudgeState = BestHintNudgeState.HINT_DEACTIVATED;

    [Inject]
    public NudgeView View {get;set;}
    [Inject]
    public NudgeSettings NudgeSettings {get; set;}
    [Inject]
    public GameStateChangeSignal GameStateChangeSignal {get; set;}
    [Inject]
    public RaiseReelPressSignal RaiseReelPressSignal {get; set; }
    [Inject]
    public LowerReelPressSignal LowerReelPressSignal {get; set; }
    [Inject]
    public ForceSpinDeactiveSignal ForceSpinDeactiveSignal {get; set; }
	[Inject]
	public ForceReenableSpinSignal ForceReenableSpinSignal { get; set; }
    [Inject]
    public ReelJudge ReelJudge {get; set;}
    [Inject]
    public ReelManager ReelManager {get; set;}
    [Inject]
    public CasinoHouse CasinoHouse { get; set; }

    //all of the hint stuff
    private StringBuilder nudgeHintBuilder = new StringBuilder();

    public override void OnRegister()
    {
        View.HintBestNudgeButton.onClick.AddListener(NudgeHintBestPressed);
        GameStateChangeSignal.AddListener(OnGameStateChange);

        // Reads index 0, so BackgroundForReels must hold at least one entry before registration.
        _colorOfBGAtStart = View.BackgroundForReels[0].color;
        // The hint stays off until a ready-to-spin state change enables it.
        View.HintBestNudgeButton.interactable = false;

        //wire up the Events from the reel arrow buttons
        for(int i = 0; i < View.TopReviewArrows.Length; i++) {
            ReviewArrowView rav = View.TopReviewArrows[i];
            // Unity's bool conversion skips missing or destroyed arrows, so gaps in the arrow
            // arrays are allowed.
            if (!rav) continue;
            rav.OnNudgeUp.AddListener(NudgeUp);
        }

        for(int i = 0; i < View.BottomReviewArrows.Length; i++) {
            ReviewArrowView rav = View.BottomReviewArrows[i];
            if (!rav) continue;
            rav.OnNudgeDown.AddListener(NudgeDown);
        }

        base.OnRegister();
    }

    /// <summary>
    /// Mirrors OnRegister, removing the same listeners so the mediator stops receiving button,
    /// signal and arrow events after removal.
    /// </summary>
    public override void OnRemove()
    {
        View.HintBestNudgeButton.onClick.RemoveListener(NudgeHintBestPressed);
        GameStateChangeSignal.RemoveListener(OnGameStateChange);

        for(int i = 0; i < View.TopReviewArrows.Length; i++) {
            ReviewArrowView rav = View.TopReviewArrows[i];
            if (!rav) continue;
            rav.OnNudgeUp.RemoveListener(NudgeUp);
        }

        for(int i = 0; i < View.BottomReviewArrows.Length; i++) {
            ReviewArrowView rav = View.BottomReviewArrows[i];
            if (!rav) continue;
            rav.OnNudgeDown.RemoveListener(NudgeDown);
        }

        base.OnRemove();
    }

    public void Update() {
        //handle the state of while we are showing best nudge
        if (_bestNudgeClicked && Time.time - _timeAtBestNudge >= NudgeSettings.TimeToShowBestNudge) {

            //if we have timed out make the BestHint appear again
            HideArrows();
            // Clearing the flag ends the display, so from the next frame the third branch fades
            // the backgrounds back; the hint is re-armed and spinning, blocked by the press, is
            // re-enabled.
            _bestNudgeClicked = false;
            _bestHintNudgeState = BestHintNudgeState.BEST_NUDGE;
            View.HintBestNudgeButton.interactable = true;
			ForceReenableSpinSignal.Dispatch();
		} else if (_bestNudgeClicked && Time.time - _timeAtBestNudge < NudgeSettings.TimeToShowBestNudge) {
            //Make arrows blink
            for(int i = 0; i < _arrows.Count; i++) {
                // |sin| peaks once per PI of its argument, so scaling elapsed time by PI *
                // NumBlinks / TimeToShowBestNudge pulses each arrow NumBlinks times over the
                // display; with 3 blinks over 1.5 s, 0.25 s elapsed gives sin(PI/2), alpha 1.
                _arrows[i].alpha = Mathf.Abs(Mathf.Sin((Time.time - _timeAtBestNudge)*Mathf.PI*(NudgeSettings.NumBlinks/NudgeSettings.TimeToShowBestNudge)));
            }
            
            //Change color of BGs to match
            float t = (Time.time - _timeAtBestNudge) / NudgeSettings.TimeForColorToTransition;
            for(int i = 0; i < View.BackgroundForReels.Length; i++) {
                // Color.Lerp clamps t to 0..1, so once TimeForColorToTransition has passed the
                // backgrounds hold the hint color for the rest of the display.
                View.BackgroundForReels[i].color = Color.Lerp(_colorOfBGAtStart, NudgeSettings.BGColorWhileInBestNudge, t);
            }
        } else if (!_bestNudgeClicked && _colorOfBGAtStart != NudgeSettings.BGColorWhileInBestNudge) {
            //Color transition
            float t = (Time.time - _timeAtBestNudge - NudgeSettings.TimeToShowBestNudge) / NudgeSettings.TimeForColorToTransition;
            // The fade-back clock starts when the display ends, since t is measured from
            // _timeAtBestNudge + TimeToShowBestNudge; with a 2 s display and a 0.5 s transition
            // the backgrounds are back at the start color 2.5 s after the press. Skipped when both
            // colors are equal.
            for(int i = 0; i < View.BackgroundForReels.Length; i++) {
                View.BackgroundForReels[i].color = Color.Lerp(NudgeSettings.BGColorWhileInBestNudge, _colorOfBGAtStart, t);
            }
        }
    }

    public void OnGameStateChange(int gameState) {
        // Only the ready state re-enables the hint; spinning, nudging and the hint itself disable it,
        // and any other value leaves the button and state unchanged.
        switch (gameState) {
            case ReadyToSpinGameState.StaticStateID:
                View.HintBestNudgeButton.interactable = true;
                _bestHintNudgeState = BestHintNudgeState.BEST_NUDGE;
                break;
            case SpinningGameState.StaticStateID:
                View.HintBestNudgeButton.interactable = false;
                _bestHintNudgeState = BestHintNudgeState.BEST_NUDGE_DEACTIVATED;
                break;
            case NudgeReelsGameState.StaticStateID:
                View.HintBestNudgeButton.interactable = false;
                _bestHintNudgeState = BestHintNudgeState.BEST_NUDGE_DEACTIVATED;
                break;
            case ShowBestNudgeGameState.StaticStateID:
                View.HintBestNudgeButton.interactable = false;
                _bestHintNudgeState = BestHintNudgeState.BEST_NUDGE_DEACTIVATED;
                break;
        }
    }

    //Shows the best nudge when the hint button is pressed
    public void NudgeHintBestPressed() {
        // Presses outside BEST_NUDGE are ignored, so a second press during the display does
        // nothing.
        if (_bestHintNudgeState == BestHintNudgeState.BEST_NUDGE) {
            //Starts Timer
            _bestNudgeClicked = true;

            //If theres a ring that needs to be pressed...
            NudgeIconState state = ReelJudge.IsPerfectMatch(ReelManager, CasinoHouse.LineIndex) ? NudgeIconState.perfect : NudgeIconState.bestNudge;
            // The icon is perfect when the reels already match on CasinoHouse.LineIndex, otherwise
            // bestNudge; the path holds one signed nudge amount per reel.
            ShowArrows(ReelJudge.GetLastBestNudgePath(), state);

            // Starts the Update timer; with the flag already set, the display branch runs from the
            // next frame.
            _timeAtBestNudge = Time.time;
            _bestHintNudgeState = BestHintNudgeState.BEST_NUDGE_DEACTIVATED;
            View.HintBestNudgeButton.interactable = false;
            // Spinning stays blocked until Update dispatches ForceReenableSpinSignal at timeout.
            ForceSpinDeactiveSignal.Dispatch();
            for(int i = 0; i < View.BackgroundForReels.Length; i++) {
                View.BackgroundForReels[i].color = NudgeSettings.BGColorWhileInBestNudge;
            }
        }
    }

    /// <summary>
    /// Forwards an up press on a reel's arrow as a raise request for that reel; NudgeDown does the
    /// same for lowering.
    /// </summary>
    private void NudgeUp(int reelIndex) {
        RaiseReelPressSignal.Dispatch(reelIndex);
    }

    private void NudgeDown(int reelIndex) {
        LowerReelPressSignal.Dispatch(reelIndex);
    }

    //Make arrows visible when function is called
    public void ShowArrows(List<int> bestNudges, NudgeIconState iconState) {
        ReviewArrowView[] topArrows = View.TopReviewArrows;
        ReviewArrowView[] bottomArrows = View.BottomReviewArrows;
        
        // Entry i addresses arrow i in both arrays, so the path must not be longer than either
        // array.
        for(int i = 0; i < bestNudges.Count; i++) {
            int nudgeAmount = bestNudges[i];
            // Positive amounts use the top arrow, negative and zero the bottom; a path [2, 0, -1]
            // shows 2 on reel 0's top arrow, disables both arrows on reel 1 and shows 1 on reel
            // 2's bottom arrow.
            ReviewArrowView arrowToMakeVisible = nudgeAmount > 0 ? topArrows[i] : bottomArrows[i];
            ReviewArrowView arrowToMakeInvisible = nudgeAmount > 0 ? bottomArrows[i] : topArrows[i];

            if (nudgeAmount == 0) {
                if (arrowToMakeVisible) arrowToMakeVisible.SetArrowState(0, NudgeIconState.disabled);                
                if (arrowToMakeInvisible) arrowToMakeInvisible.SetArrowState(0, NudgeIconState.disabled);
            } else {
                if (arrowToMakeVisible) arrowToMakeVisible.SetArrowState(Mathf.Abs(nudgeAmount), iconState);
                // The opposite arrow gets a zero count, with alert when iconState is normal and
                // normal otherwise, so with the perfect or bestNudge icons from
                // NudgeHintBestPressed it shows normal.
                if (arrowToMakeInvisible) arrowToMakeInvisible.SetArrowState(0, iconState == NudgeIconState.normal ? NudgeIconState.alert : NudgeIconState.normal);
            }
        }
    }

    /// <summary>
    /// Resets every arrow in both rows to zero and disabled, skipping missing ones.
    /// </summary>
    public void HideArrows() {
        ReviewArrowView[] topArrows = View.TopReviewArrows;
        ReviewArrowView[] bottomArrows = View.BottomReviewArrows;

        for (int i = 0; i < topArrows.Length; i++) {
            if (!topArrows[i]) continue;
            topArrows[i].SetArrowState(0, NudgeIconState.disabled);
        }
        for (int i = 0; i < bottomArrows.Length; i++) {
            if (!bottomArrows[i]) continue;
            bottomArrows[i].SetArrowState(0, NudgeIconState.disabled);
        }
    }
}
