using strange.extensions.signal.impl;

/// <summary>
/// Bound in ObnerexContext to LoginToPlayFabCommand, so dispatching it runs that command.
/// </summary>
public class ObnerexLoginReady : Signal
{ }
