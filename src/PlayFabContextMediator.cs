/*
 * Empty context plugin marked Obsolete, so any reference to it is flagged at build.
 */
using System;
using Zalvelix.Extensions.ResettablePromise;
using Zalvelix.Seed.Context;
using PlayFab;
using RSG;

[Obsolete]
public class PlayFabContextMediator: ContextPlugin{}
