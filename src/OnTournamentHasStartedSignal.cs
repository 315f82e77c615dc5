/*
 * Signal that dispatches a float, an int and a TournamentReward array together.
 */
using UnityEngine;
using strange.extensions.signal.impl;

public class OnTournamentHasStartedSignal : Signal<float, int, TournamentReward[]>{}
