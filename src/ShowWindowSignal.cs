using strange.extensions.signal.impl;
/// <summary>
/// Meant to collect the name of the window that should show
/// </summary>
public class ShowWindowSignal : Signal<string> { }
