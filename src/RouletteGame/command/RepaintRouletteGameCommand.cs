/*
 * Command with an empty Execute: running it changes no state and dispatches no signal.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using RouletteGame.signal;
using ValraRia.Controller;
using RouletteGame.model;
using strange.extensions.command.impl;

namespace RouletteGame.command
{
    public class RepaintRouletteGameCommand : Command
    {
        public override void Execute()
        {
        }
    }
}
