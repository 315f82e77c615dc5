/*
 * Declares a parameterless Strange signal type with no members of its own.
 */
using strange.extensions.signal.impl;
using System;

[Obsolete]
public class StartGameCoreSignal : Signal { }
