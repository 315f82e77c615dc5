/*
 * Signal that dispatches a TournamentEndMessage to its listeners.
 */
using UnityEngine;
using strange.extensions.signal.impl;

public class OnExitTournamentSignal : Signal<TournamentEndMessage>{}
