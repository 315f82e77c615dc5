/*
 * Holds the end panel's references: the final score text, rewards view, result and button sounds,
 * and title and button animations. Clicking continue dispatches RequestExitWhackAMoleSignal, which
 * the context binds on the command binder.
 */
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;

public class WhackAMoleEndPanelView : View
{
    [Header("Game Objects")]
    public Text FinalScoreText;

    public MiniGameRewardsView MiniGameRewardsView;

    [Header("Audio Settings")]
    public AudioClip EndGameGoodSound;
    public AudioClip EndGameBadSound;
    public AudioClip ContinueButtonSound;
    public AudioSource AudioSource;

    [HideInInspector]
    public Vector3 StartPos;

    [Header("Animations")]
    public TitleDriftAnimation TitleDriftAnimation;
    public ButtonPulseAnimation ButtonPulseAnimation;

    [Inject]
    public RequestExitWhackAMoleSignal RequestExitWhackAMoleSignal { get; set; }

    protected void Start()
    {
        // Captures the panel's local position once at Start. The field is public but hidden in the
        // inspector.
        StartPos = transform.localPosition;
    }

    public void OnCountinueClicked()
    {
        RequestExitWhackAMoleSignal.Dispatch();
    }
}
