/*
 * Takes the pause flag by injection, but its Execute body is empty.
 */
using strange.extensions.command.impl;

namespace NinjaGame.command
{
    public class PauseTimerNinjaGameCommand : Command
    {
        [Inject]
        public bool paused{get;set;}

        public override void Execute()
        {
        }
    }
}
