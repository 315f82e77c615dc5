/*
 * Applies the effects of the wedge the wheel stopped on to the shared settings model, then decides
 * whether the round is over. The controls are re-enabled first. Each wedge action is then applied
 * in array order against the current coins, multiplier and spin count. The counters are asked to
 * repaint, and the end signal is raised when no spins remain.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using RouletteGame.signal;
using ValraRia.Controller;
using RouletteGame.model;
using strange.extensions.command.impl;

namespace RouletteGame.command
{
    public class LandedOnWedgeRouletteGameCommand : Command
    {
        [Inject] public WedgeRouletteGameModel Wedge { get; set; }
        [Inject] public ModelRouletteGameSettings Settings { get; set; }
        [Inject] public EndRouletteGameSignal OnEndGame { get; set; }
        [Inject] public RepaintRouletteGameSignal OnRepaint { get; set; }
        [Inject] public EnableControlsRouletteGameSignal OnSetControls { get; set; }

        public override void Execute()
        {
            Debug.Log("Landed on a wedge");
            OnSetControls.Dispatch(true);

            if (Wedge.WedgeActions.Length > 0)
            {
                // Actions run in order and each one sees the result of the one before it, so a
                // multiplier action placed ahead of a coin action raises that coin payout.
                for (int i = 0; i < Wedge.WedgeActions.Length; i++)
                {
                    WedgeActionsModel currentAction = Wedge.WedgeActions[i];
                    switch (currentAction.ActionType)
                    {
                        case WedgeActionTypes.Bankrupt:
                            Debug.Log("Bankrupt");
                            Settings.CurrentCoins = 0;
                            break;
                        case WedgeActionTypes.ExtraCoins:
                            Debug.Log("Extra Coins");
                            // Coin rewards scale with the current multiplier: 100 coins, a
                            // multiplier of 2 and a value of 50 give 100 + 2 × 50 = 200.
                            Settings.CurrentCoins = Settings.CurrentCoins + (Settings.CurrentMultiplier * currentAction.ActionValue);
                            break;
                        case WedgeActionTypes.ExtraMultiplier:
                            Debug.Log("Extra Multiplier");
                            // The multiplier stays inside the current range: 4 + 3 with a range of
                            // 1 to 5 clamps to 5.
                            Settings.CurrentMultiplier = Mathf.Clamp(Settings.CurrentMultiplier + currentAction.ActionValue, Settings.CurrentMinMultiplier, Settings.CurrentMaxMultiplier);
                            break;
                        case WedgeActionTypes.ExtraSpins:
                            Debug.Log("Extra Spins");
                            Settings.CurrentSpins = Settings.CurrentSpins + currentAction.ActionValue;
                            break;
                        case WedgeActionTypes.GameOver:
                            Settings.CurrentSpins = 0;
                            OnEndGame.Dispatch();
                            break;
                        case WedgeActionTypes.LoseSpins:
                            Debug.Log("lose Spins");
                            // Spins never go negative: 2 spins minus 3 gives 0.
                            Settings.CurrentSpins = Mathf.Max(Settings.CurrentSpins - currentAction.ActionValue, 0);
                            break;
                    }
                }
            }

            OnRepaint.Dispatch();

            // This check comes after the repaint, so the counters show the final values before the
            // end signal; zero or negative spins end the round.
            if (Settings.CurrentSpins < 1)
            {
                OnEndGame.Dispatch();
            }
        }
    }
}
