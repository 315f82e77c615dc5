/*
 * A command with an empty Execute, so running it changes no state.
 */
using strange.extensions.command.impl;

namespace NinjaGame.command
{
    public class OpenSplashScreenNinjaGameCommand : Command
    {
        public override void Execute()
        {


        }
    }
}
