/*
 * Base for lobby windows that close on Escape, checked by one per-frame coroutine running from the
 * first show until Close; ActiveWindow gates that check.
 */
using UnityEngine;
using System.Collections;

public class LobbyWindowMediator : WindowMediator
{
    public bool ActiveWindow;

    private Coroutine _updateLoop = null;

    public override void OnRegister()
    {
        base.OnRegister();
    }

    public override void OnShow()
    {
        if (_updateLoop == null) {
            _updateLoop = StartCoroutine(WaitForBackButton());
            ActiveWindow = true;
        } else {
            // With the loop already running, ActiveWindow turns on one frame later, so the loop
            // cannot act in the frame the window is shown.
            StartCoroutine(ActivateAfterUpdate());
        }
    }

    private IEnumerator ActivateAfterUpdate()
    {
        yield return null;
        ActiveWindow = true;
        yield break;
    }

    protected virtual void Close()
    {
        if (_updateLoop != null) {
            StopCoroutine(_updateLoop);
            // Clearing the handle lets the next OnShow start a new loop.
            _updateLoop = null;
        }

        ActiveWindow = false;
    }

    private IEnumerator WaitForBackButton()
    {
        while (true) {
            if (Input.GetKeyDown(KeyCode.Escape) && ActiveWindow) {
                Close();
            }
            yield return null;
        }
    }
}
