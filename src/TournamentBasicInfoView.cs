/*
 * Holds the score, standing, leader and time text fields, which TournamentContext pairs with
 * TournamentBasicInfoMediator.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using UnityEngine.UI;

public class TournamentBasicInfoView : View
{
	public Text ScoreText;
	public Text StandingText;
	public Text LeaderText;
	public Text TimeText;

}
