using strange.extensions.signal.impl;
using System;

/// <summary>
/// Kept only so that existing references still compile.
/// </summary>
[Obsolete("No longer needed. Handled internally inside NugeReelsGameState.")]
public class OfferMiniGameSignal : Signal {}
