using strange.extensions.signal.impl;

// Deprecated, use SplashScreenServicer instead
// Description: When alert retry button in splash screen is called
// Dispatcher: Splash button calback
// Listener: login command
public class InternetRetrySplashScreenSignal : Signal
{
}
