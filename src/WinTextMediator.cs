/*
 * Shows the win amount on the slot screen after each spin that pays. OnSpin picks one of two
 * coroutines. Both pop the TMP text in from zero scale to its starting scale, then hand off to a
 * counting UI that runs from 0 up to the win, and the best-win path first steps through a list of
 * format strings. A single coroutine handle is shared, so a new spin result replaces any running
 * display, and any game state other than ready-to-spin stops it and hides both texts. Listeners
 * added in OnRegister are removed in OnRemove.
 */
using Zalvelix.ZalneZo.Mediators;
using System.Collections;
using TMPro;
using UnityEngine;
using ValraRia.Utilities;

public class WinTextMediator : strange.extensions.mediation.impl.Mediator
{
    [Inject]
    public WinTextView View { get; set; }

    [Inject]
    public OnSpinSignal OnSpinSignal { get; set; }

    [Inject]
    public GameStateChangeSignal GameStateChangeSignal { get; set; }

    /// <summary>
    /// Rate at which pop-in progress moves from 0 to 1 per second; zero disables the animation so
    /// the text snaps straight to full size.
    /// </summary>
    private float scaleSpeed = 0;
    private static readonly char[] Blank = new char[0];
    /// <summary>
    /// Holds Vector3.one until Start copies the text's scene scale; both scale coroutines grow
    /// toward this value.
    /// </summary>
    Vector3 _startScale = Vector3.one;
    Vector3 zeroScale = Vector3.zero;
    YieldInstruction WaitForEachText;
    Coroutine handle;

    void Start()
    {
        _startScale = this.View.WinTextTMP.transform.localScale;
    }

    public override void OnRegister()
    {
        this.OnSpinSignal.AddListener(this.OnSpin);
        this.GameStateChangeSignal.AddListener(this.OnGameStateChange);
        this.View.WinTextTMP.enabled = false;
        // Speed is the start-scale length divided by MaxDistDeltaOnSize. With a scale of (1,1,1),
        // length about 1.73, and a setting of 0.5, the speed is about 3.46 and the pop-in takes
        // about 0.29 s. The guard avoids dividing by zero or a tiny value.
        this.scaleSpeed = this.View.MaxDistDeltaOnSize > float.Epsilon ?
            this._startScale.magnitude / this.View.MaxDistDeltaOnSize :
            0;
        this.WaitForEachText = new WaitForSeconds(this.View.WaitForEachText);
        // Pulses the view's transforms each time the counting UI begins animating a value.
        this.View.WinTextUI.OnBeginAnimateValue.AddListener(this.View.PulseTransformsAnimation.PlaySelf);
        base.OnRegister();
    }

    public override void OnRemove()
    {
        this.OnSpinSignal.RemoveListener(this.OnSpin);
        this.GameStateChangeSignal.RemoveListener(this.OnGameStateChange);
        this.View.WinTextUI.OnBeginAnimateValue.RemoveListener(this.View.PulseTransformsAnimation.PlaySelf);
        base.OnRemove();
    }

    public void OnGameStateChange(int gameState)
    {
        // Returning to the ready-to-spin state keeps the last win on screen; every other state
        // clears it.
        if (gameState == ReadyToSpinGameState.StaticStateID)
        {
            return;
        }
        this.TryStopCoroutine(ref this.handle);
        this.View.WinTextUI.enabled = false;
        this.View.PulseTransformsAnimation.Stop();
        this.View.WinTextTMP.enabled = false;
    }

    public void OnSpin(SpinResultsData spinResultsData)
    {
        // Amounts are cast to int before display; a zero win shows nothing and leaves any running
        // display alone.
        if (spinResultsData.BestWin && spinResultsData.Winnings != 0)
        {
            this.RestartCoroutine(
                this.ShowText(this.View.BestWinStrings, (int)spinResultsData.Winnings, (int)spinResultsData.TopBonusAmount),
                ref this.handle);
        }
        else if (spinResultsData.Winnings != 0)
        {
            this.RestartCoroutine(
                this.ShowJustWinnings((int)spinResultsData.Winnings),
                ref this.handle);
        }
    }

    public IEnumerator ShowText(string[] textToShow, int winAmount, int topBonusEarned)
    {
        // Waits one frame before touching the texts.
        yield return null;
        float lerp = 0;
        this.View.WinTextUI.enabled = false;
        this.View.WinTextTMP.enabled = true;
        // Each format string receives three arguments: the win, the top bonus, and the win minus
        // the bonus.
        this.View.WinTextTMP.SetText(
            textToShow[0],
            (float)winAmount,
            topBonusEarned,
            winAmount - topBonusEarned);

        this.View.WinTextTMP.SetAllDirty();
        this.View.WinTextTMP.transform.localScale = this.zeroScale;

        // Progress advances by speed times frame time, so frame rate does not change how long the
        // pop-in takes.
        while (this.scaleSpeed > float.Epsilon && lerp < 1)
        {
            lerp = Mathf.MoveTowards(lerp, 1, this.scaleSpeed * Time.deltaTime);
            this.View.WinTextTMP.transform.localScale = Vector3.Lerp(this.zeroScale, this._startScale, lerp);
            yield return null;
        }

        // Ensures full size even when the loop was skipped because the speed is zero.
        this.View.WinTextTMP.transform.localScale = this._startScale;
        for (int i = 0; i < textToShow.Length; i++)
        {
            this.View.WinTextTMP.SetText(
                textToShow[i],
                (float)winAmount,
                topBonusEarned,
                winAmount - topBonusEarned);

            this.View.WinTextTMP.SetVerticesDirty();

            // Each string stays for View.WaitForEachText seconds, cached at registration, before
            // the next one replaces it.
            yield return this.WaitForEachText;
        }
        this.View.WinTextUI.enabled = true;
        // The count-up lasts one second per 30 units of win, capped at 10/3 s: a win of 60 counts
        // for 2 s, and a win of 300 for 3.33 s.
        this.View.WinTextUI.duration = Mathf.Min(10 / 3f, ((float)winAmount) / 30);
        this.View.WinTextUI.SetCurrentValue(0d);
        this.View.WinTextUI.SetTargetValue(winAmount);
    }

    public IEnumerator ShowJustWinnings(int winAmount)
    {
        yield return null;
        float lerp = 0;
        this.View.WinTextUI.enabled = false;
        // The counter is disabled and zeroed so the text reads "0" while it scales in.
        this.View.WinTextUI.SetCurrentValue(0);
        this.View.WinTextTMP.enabled = true;
        this.View.WinTextTMP.SetText("0");

        this.View.WinTextTMP.SetAllDirty();
        this.View.WinTextTMP.transform.localScale = this.zeroScale;

        while (this.scaleSpeed > float.Epsilon && lerp < 1)
        {
            lerp = Mathf.MoveTowards(lerp, 1, this.scaleSpeed * Time.deltaTime);
            this.View.WinTextTMP.transform.localScale = Vector3.Lerp(this.zeroScale, this._startScale, lerp);
            yield return null;
        }

        this.View.WinTextTMP.transform.localScale = this._startScale;

        this.View.WinTextUI.enabled = true;
        this.View.WinTextUI.duration = Mathf.Min(10 / 3f, ((float)winAmount) / 30);
        this.View.WinTextUI.SetCurrentValue(0d);
        this.View.WinTextUI.SetTargetValue(winAmount);
    }
}
