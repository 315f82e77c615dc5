/*
 * Holds the testing button and the force-tournament button with its label, all driven by
 * TournamentTestingMediator.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using UnityEngine.UI;

public class TournamentTestingView : View
{
	public GameObject MiniGameTestingButton;

	public Button ForceTournamentButton;
	public Text ForceTournamentText;
}
