/*
 * Declares a StrangeIoC signal that passes one SymbolView to its listeners.
 */
using Zalvelix.ZalneZo.Views;
using strange.extensions.signal.impl;

public class SymbolClickedSignal : Signal<SymbolView>
{
}
