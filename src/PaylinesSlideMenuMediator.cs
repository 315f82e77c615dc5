/*
 * Runs the payline selection slide menu. Payline buttons pick a line, store it in
 * CasinoHouse.LineIndex and close the menu, while cover buttons over locked lines open the
 * leveling help panel. The toggle-line signal opens the menu; any game state change or bet menu
 * toggle closes it. Open and Close both refresh the selected highlight and the locked buttons,
 * then restart SlideMenuRoutine, which moves the menu's RectTransform between offsets derived from
 * the open and close pivots, carrying progress in lerp across restarts.
 */
using System.Collections;

using System.Collections.Generic;
using UnityEngine;
using strange.extensions.mediation.impl;
using ValraRia.API;
using ValraRia.Utilities;
using UnityEngine.Events;
using Zalvelix.ZalneZo.Behaviours;

public class PaylinesSlideMenuMediator : Mediator {
    public bool _open = false;
    public int _numPaylineSelected = 0;

    private RectTransform rt;
    private Coroutine handle;
    /// <summary>
    /// Slide progress from 0 (closed) to 1 (open); it persists between routines, so a reversal
    /// mid-slide continues from the current position.
    /// </summary>
    private float lerp;

    private Vector3 closePositon;
    private Vector3 openPositon;

    /// <summary>
    /// Keeps each button's delegate so OnRemove can remove the same instance; a new lambda would
    /// not match the registered one.
    /// </summary>
    private Dictionary<int, UnityEngine.Events.UnityAction> pressActions = new Dictionary<int, UnityAction>();

    [Inject]
    public PaylinesSlideMenuView View { get; set; }

    [Inject]
    public CoreSlotsSettings CoreSlotsSettings { get; set; }

    [Inject]
    public ToggleLineSlideMenuSignal ToggleLineSlideMenuSignal { get; set; }

    [Inject]
    public ToggleBetSlideMenuSignal ToggleBetSlideMenuSignal { get; set; }

    [Inject]
    public SelectPaylineSignal SelectPaylineSignal { get; set; }

    [Inject]
    public GameStateChangeSignal GameStateChangeSignal { get; set; }

    [Inject]
    public OpenHelpMenuSignal OpenHelpMenuSiganl { get; set; }
    
    [Inject]
    public CasinoHouse CasinoHouse { get; set; }

    public override void OnRegister() {
        for (int i = 0; i < View.PaylineButtons.Length; i++) {
            // A per-iteration copy, so each lambda keeps its own index instead of the shared loop
            // variable.
            int buttID = i;

            pressActions[i] = ()=> OnButtonPress(buttID);
            View.PaylineButtons[buttID].onClick.AddListener(pressActions[i]);
            View.CoverButtons[buttID].onClick.AddListener(OpenLevelingHelpMenu);
        }

        ToggleLineSlideMenuSignal.AddListener(Open);
        GameStateChangeSignal.AddListener(Close);
        ToggleBetSlideMenuSignal.AddListener(Close);

        _open = false;

        base.OnRegister();
    }

    public override void OnRemove() {
        for (int i = 0; i < View.PaylineButtons.Length; i++) {
            UnityAction action = null;
            if (pressActions.TryGetValue(i, out action)) {
                View.PaylineButtons[i].onClick.RemoveListener(action);
            }
            View.CoverButtons[i].onClick.RemoveListener(OpenLevelingHelpMenu);
        }
        pressActions.Clear();
        ToggleLineSlideMenuSignal.RemoveListener(Open);
        GameStateChangeSignal.RemoveListener(Close);
        ToggleBetSlideMenuSignal.RemoveListener(Close);

        base.OnRemove();
    }

    private void OnButtonPress(int butIDPresed) {
        _numPaylineSelected = butIDPresed;
        SelectPaylineSignal.Dispatch(butIDPresed);
        CasinoHouse.LineIndex = butIDPresed;
        Close();
    }

    private void EnableButtons(int unlockedIndex) {
        for (int i = 0; i < View.PaylineButtons.Length; i++) {
            bool unlocked = i * 2 +1 <= unlockedIndex;
            View.PaylineButtons[i].interactable = unlocked;
            View.CoverButtons[i].gameObject.SetActive(unlocked == false);
        }
    }

    private void SelectButton(int selectedIndex) {
        for (int i = 0; i < View.PaylineButtons.Length; i++) {
            View.PaylineImages[i].sprite = i == selectedIndex ? View.SelectedBGImage : View.UnselectedBGImage;
        }
    }

    private void OpenLevelingHelpMenu()
    {
        OpenHelpMenuSiganl.Dispatch(HelpMenuPanels.LEVLEING);
    }

    private void Open() {
        _open = true;
        SelectButton(_numPaylineSelected);
        EnableButtons(CoreSlotsSettings.MaxAvailableLine);
        this.RestartCoroutine(SlideMenuRoutine(0), ref handle);
    }

    private void Close() {
        // Closing with state 0 runs the same path as a game state change, including the close
        // delay.
        Close(0);
    }

    private void Close(int gameState) {
        _open = false;
        SelectButton(_numPaylineSelected);
        EnableButtons(CoreSlotsSettings.MaxAvailableLine);
        this.RestartCoroutine(SlideMenuRoutine(View.DelayForCloseMenu), ref handle);
    }

    private IEnumerator SlideMenuRoutine(float delay) {
        float target = _open ? 1 : 0;

        this.GetComponent<RectTransform>(ref rt);
        closePositon = GetOffsetToPivot(View.closePivot);
        openPositon = GetOffsetToPivot(View.openPivot);

        // Already at the target: snap and exit without waiting.
        if (Mathf.Abs(target - lerp) <= float.Epsilon) {
            rt.anchoredPosition3D = Interpelation.Interpelate(closePositon, openPositon, target, InterpelationType.Lerp);
            yield break;
        }

        if (delay > float.Epsilon && Mathf.Abs(target - lerp) > float.Epsilon) {
            yield return new WaitForSeconds(delay);
        }

        while (View.SlideDuration > float.Epsilon && Mathf.Abs(target - lerp) > float.Epsilon) {
            // Each frame moves deltaTime/SlideDuration, so a full 0 to 1 slide takes SlideDuration
            // seconds; with 0.5 s at 60 fps that is about 30 frames. A SlideDuration near zero
            // skips the loop and jumps straight to the target.
            lerp = Mathf.MoveTowards(lerp, target, Time.deltaTime / View.SlideDuration);
            rt.anchoredPosition3D = Interpelation.Interpelate(closePositon, openPositon, lerp, View.SlideType);
            yield return null;
        }

        // The final snap uses plain Lerp at exactly 0 or 1, landing on the end positions whatever
        // SlideType eased the motion.
        rt.anchoredPosition3D = Interpelation.Interpelate(closePositon, openPositon, target, InterpelationType.Lerp);
        yield break;
    }

    /// <summary>
    /// Returns the anchored offset that puts the given pivot point on the anchor reference: (own
    /// pivot - given) scaled by size, so pivot (0.5,0.5), given (0,0.5) and size 400x200 give
    /// (200,0,0).
    /// </summary>
    private Vector3 GetOffsetToPivot(Vector2 pivot) {
        Vector2 size = rt.rect.size;
        Vector2 delta = rt.pivot - pivot;
        Vector3 offset = Vector3.Scale(delta, size);
        return offset;
    }
}
