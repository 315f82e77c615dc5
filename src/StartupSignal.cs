/*
 * Declares two parameterless Strange signal types, one for startup and one for the end of startup.
 */
using strange.extensions.signal.impl;

public class StartupSignal : Signal { }




public class StartupFinishedSignal : Signal { }
