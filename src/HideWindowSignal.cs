using strange.extensions.signal.impl;
/// <summary>
/// Meant to collect the name of the window that should hide
/// </summary>
public class HideWindowSignal : Signal<string> { }
