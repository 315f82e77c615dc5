/*
 * Strange signal whose listeners receive one MiniGameEndModel; the minigames context binds it.
 */
using strange.extensions.signal.impl;

public class ExitMiniGameSignal : Signal<MiniGameEndModel> { }
