using strange.extensions.signal.impl;

// Dispatcher: login command
// Listener: Lots of different places
public class OnLevelChangeSignal : Signal<bool, int, LoginBonusResult>
{
}
