/*
 * Command whose Execute has no body, so running it neither changes settings nor dispatches
 * anything.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using RouletteGame.signal;
using ValraRia.Controller;
using RouletteGame.model;
using strange.extensions.command.impl;

namespace RouletteGame.command
{
    public class RequestSpinRouletteGameCommand : Command
    {
        public override void Execute()
        {
        }
    }
}
