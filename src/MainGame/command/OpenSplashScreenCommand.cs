/*
 * Does nothing when run: its constructor and Execute are empty.
 */
using strange.extensions.command.impl;
namespace MainGame.command
{
	public class OpenSplashScreenCommand:Command
	{
		public OpenSplashScreenCommand(){

		}
		public override void Execute(){
			
		}
	}
}
