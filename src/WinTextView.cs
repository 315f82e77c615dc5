/*
 * Holds Inspector references and tuning values for showing win text: plain and TextMeshPro labels,
 * a counter, best-win strings and a pulse animation.
 */
using strange.extensions.mediation.impl;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using ValraRia.UI;

public class WinTextView : View
{
    public Text WinText;
    public TextMeshProUGUI WinTextTMP;
    public InterpelatedTextCounter WinTextUI;

    public string[] BestWinStrings;

    public PulseTransformsAnimation PulseTransformsAnimation;
    public float WaitForEachText = 2;
    public float MaxDistDeltaOnSize = 2f;

    public WinTextView()
    {
    }
}
