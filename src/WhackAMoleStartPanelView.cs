/*
 * Holds the start panel's mole texts, instruction text, sounds and animations. Its start button
 * handler dispatches StartWhackAMoleSignal, which the context binds on the command binder.
 */
using Signals;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;

public class WhackAMoleStartPanelView : View
{
    [Header("Audio Settings")]
    public AudioClip BackgroundMusic;
    public AudioClip StartButtonSound;

    [Header("Text")]
    public Text CommonMoleText;
    public Text UncommonMoleText;
    public Text RareMoleText;
    public Text InstructionText;

    public AudioSource AudioSource;

    [Header("Animations")]
    public TitleDriftAnimation TitleDriftAnimation;
    public ButtonPulseAnimation ButtonPulseAnimation;

    [Inject]
    public StartWhackAMoleSignal StartWhackAMoleSignal { get; set; }

    public void OnStartGameClicked()
    {

        StartWhackAMoleSignal.Dispatch();
    }
}
