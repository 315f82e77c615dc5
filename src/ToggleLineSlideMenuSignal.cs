using strange.extensions.signal.impl;

// Description: To show the line slide menu
// Listener: btn press handler
public class ToggleLineSlideMenuSignal : Signal
{
}
