/*
 * Hooks the home screen's start, store and help buttons to window signals and button sounds. It
 * starts the drift and pulse animations one frame after registration.
 */
using System.Collections;

using Zalvelix.AudioServices;

using UnityEngine;

using strange.extensions.mediation.impl;

public class HomeMenuMediator : Mediator
{
    [Inject]
    public HomeMenuView HomeMenuView { get; set; }

    [Inject]
    public ShowWindowSignal ShowWindowSignal { get; set; }

    [Inject]
    public HideWindowSignal HideWindowSignal { get; set; }

    [Inject]
    public AudioService AudioService { get; set; }

    public override void OnRegister()
    {
        StartCoroutine(CallPlayInMom());

        HomeMenuView.StartButton.onClick.AddListener(OnPlayGame);
        HomeMenuView.StoreButton.onClick.AddListener(OnStoreMenu);
        HomeMenuView.HelpMenu.onClick.AddListener(OnHelpMenu);

        base.OnRegister();
    }

    /// <summary>
    /// Yielding null delays the animation calls by one frame after registration before both
    /// animations play.
    /// </summary>
    public IEnumerator CallPlayInMom()
    {
        yield return null;
        HomeMenuView.DriftAnimation.Play();
        HomeMenuView.PulseAnimation.Play();
        base.OnRemove();
    }

    /// <summary>
    /// Each menu button dispatches its window name and then plays the shared press sound.
    /// </summary>
    public void OnHelpMenu()
    {
        ShowWindowSignal.Dispatch("HelpMenuWindow");
        AudioService.PlayPooledClip("Noise", "BUTTON_PRESS");
    }

    public void OnStoreMenu()
    {
        
        ShowWindowSignal.Dispatch("StorePanel");
        AudioService.PlayPooledClip("Noise", "BUTTON_PRESS");
    }

    /// <summary>
    /// Hides this window by its own GameObject name after playing the start sound.
    /// </summary>
    public void OnPlayGame()
    {
        AudioService.PlayPooledClip("Noise", "SLOTS_START");
        HideWindowSignal.Dispatch(gameObject.name);

    }

}
