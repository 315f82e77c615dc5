/*
 * Signal marked obsolete that dispatches one bool to its listeners.
 */
using System;
using strange.extensions.signal.impl;
using UnityEngine;

[Obsolete]
public class MuteAudioSignal : Signal<bool> {}
