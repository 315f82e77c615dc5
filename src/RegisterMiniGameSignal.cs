using strange.extensions.signal.impl;
using System;

/// <summary>
/// Kept only so that existing references still compile.
/// </summary>
[Obsolete("Use MiniGameManager.AttachMinigameUI instead")]
public class RegisterMiniGameSignal : Signal<string>{}
