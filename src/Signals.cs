/*
 * Declares payload-free strange signals, so listeners learn only that the event happened;
 * AccountServiceContext binds all eight as commands.
 */
using PlayFab.ClientModels;
using UnityEngine;
using strange.extensions.signal.impl;
using PlayFab.ProfilesModels;
using ValraRia.Demystify;

public class PlayFabUserDataLoadedSignal : Signal { }

public class PlayFabUserStatisticsLoadedSignal : Signal { }

public class TitleDataFetchedSignal : Signal { }

public class VirtualCurrencyChangedSignal : Signal { }

public class ObnerexCurrencyChangedSignal : Signal { }

public class UserVirtualGoodGrantedSignal : Signal { }

public class CatalogLoadedSignal: Signal { }

public class TransferFundsCompleteSignal : Signal { }
