using strange.extensions.signal.impl;
/// <summary>
/// Meant to signal to the Command to look for a Window View and tell it to show
/// </summary>
public class ShowDialogSignal : Signal<string, WindowData> { }
