/*
 * Execute is empty; the effects of a repaint come from the mediators that listen to its signal.
 */
using strange.extensions.command.impl;

namespace NinjaGame.command
{
    public class RepaintNinjaGameCommand : Command
    {
    public override void Execute()
        {
            
        }
    }
}
