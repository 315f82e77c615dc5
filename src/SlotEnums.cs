/// <summary>Boost ids sent by UseBoostSignal.</summary>
public enum BoostID { ONE_TIME_MULTI = 0, BOMB = 1 }

/// <summary>Index into CoreSlotsSettings.NumOfBoosts (AUTOSPIN holds the bomb boosts).</summary>
public enum ENUM_BoostTypes { MULTIPLIER = 0, AUTOSPIN = 1 }

/// <summary>Pages of the help menu.</summary>
public enum HelpMenuPanels { HELP, PAYTABLE, LEVLEING, BOOSTS }

/// <summary>Look of a nudge arrow; Enabled/Disabled/bestNudge/perfect name the same looks as normal/disabled/best.</summary>
public enum NudgeIconState
{
    disabled, normal, best, history, alert,
    Disabled = disabled, Enabled = normal, bestNudge = best, perfect = best,
}

public enum WinAnimationMode { Small, Medium, Big }

/// <summary>Sounds of the old music manager (the "Noise" clips).</summary>
public enum Noises { BUTTON_PRESS, SPIN_PRESS, STOP_PRESS, REEL_FORCE_STOP, REEL_STOP_MOVING, REELS_NUDGE, SLOTS_START, WIN_NOISE, NO_WIN_NOISE }

/// <summary>Tracks of the old music manager.</summary>
public enum Music { BG_MUSIC, REELS_MUSIC, BEST_RESULT_MUSIC, ALARM }

/// <summary>Slot game state ids as GameStateChangeSignal sends them (0 = ready to spin).</summary>
public enum eGameState { PLAYING_GAME = 0 }

/// <summary>Kind of a scheduled tournament.</summary>
public enum GamePlayVariation { }
