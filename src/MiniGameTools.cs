/*
 * Swaps between the mini-game buttons and the tournament panel, with IsButtonToggled recording
 * which one is showing.
 */
using strange.extensions.mediation.impl;
using UnityEngine;

public class MiniGameTools : View
{
    public GameObject MiniGameButtons;
    public GameObject TournamentPanelView;


    public bool IsButtonToggled = false;

    [Inject]
    public CoreSlotsSettings CoreSlotsSettings { get; set; }

    public void ToggleMenu()
    {
        // Outside testing the call does nothing, so neither object nor IsButtonToggled changes.
        if(CoreSlotsSettings.Testing)
        {
            if (!IsButtonToggled)
            {
                MiniGameButtons.SetActive(true);
                TournamentPanelView.SetActive(false);
                IsButtonToggled = true;
            }
            else
            {
                MiniGameButtons.SetActive(false);
                TournamentPanelView.SetActive(true);
                IsButtonToggled = false;
            }
        }
    }
}
