using strange.extensions.signal.impl;

// Description: To show the bet slide menu
// Listener: btn press handler
public class ToggleBetSlideMenuSignal : Signal
{
}
