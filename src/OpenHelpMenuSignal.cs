/*
 * Declares a Strange signal whose dispatches carry a HelpMenuPanels value; it adds no members.
 */
using Zalvelix.ZalneZo.Mediators;
using strange.extensions.signal.impl;

public class OpenHelpMenuSignal : Signal<HelpMenuPanels>{}
