using strange.extensions.signal.impl;
using MainGame.model;
namespace MainGame.signal
{
	///<summary>
	///Signal that opens a splash screen on the main game
	///</summary>
	public class OpenSplashScreenSignal : Signal<ModelMainGameSplashScreenPayload>
	{
		/// <summary>
		/// Carries a ModelMainGameSplashScreenPayload with the title image path and instructions
		/// for the opening screen.
		/// </summary>
		public OpenSplashScreenSignal ()
	   {
	   }
	}
}
