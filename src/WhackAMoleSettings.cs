/*
 * Holds the whack-a-mole tuning values, set in the inspector or overwritten by SetData from a
 * string dictionary. The mediator reads them for countdown timing, spawn intervals and odds,
 * scoring, strike limit and panel fades.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using strange.extensions.injector.api;
using System;
using System.Globalization;

public class WhackAMoleSettings : MonoBehaviour, IMiniGameSettings
{
    /// <summary>
    /// The serialized backing field lets the title be set in the inspector while IMiniGameSettings
    /// sees a property.
    /// </summary>
    [SerializeField] private string m_MiniGameTitle = "WhackAttack";
    public string MiniGameTitle { get { return m_MiniGameTitle; } set { m_MiniGameTitle = value; } }

    [Header("Game Settings")]
    public string GameDescription;
    public bool PlayOnstart;
    /// <summary>
    /// Score buckets: the mediator picks one with GetIndOfWin as the exit reward and gives the
    /// whole array to the end panel.
    /// </summary>
    public MiniGameRewardBucket[] MiniGameRewardBuckets;
    public float GameDuration;
    public int MaxStrikes;
    public float ReadyDuration;
    public float GoDuration;
    /// <summary>
    /// Scales every PlayOneShot call the mediator makes.
    /// </summary>
    [Range(0, 1)] public float VolumeModifier;

    [Header("Spawn Time Settings")]
    public float SpawnSlowestMinTime;
    public float SpawnSlowestMaxTime;
    public float SpawnFastestMinTime;
    public float SpawnFastestMaxTime;
    public AnimationCurve spawnTimeCurve;

    [Header("Spawn Chance Settings")]
    [Range(0, 100)] public int CommonSpawnFreq;
    [Range(0, 100)] public int UncommonSpawnFreq;
    [Range(0, 100)] public int RareSpawnFreq;
    [Range(0, 100)] public int EvilSpawnFreq;
    [Range(0, 10)] public int MaxEvilSpawns;

    [Header("Mole Value Settings")]
    public int CommonMultiplier;
    public int UncommonMultiplier;
    public int RareMultiplier;
    /// <summary>
    /// Upper bound of the streak factor; the streak counter itself is capped at this minus one.
    /// </summary>
    public int MaxMultiplier = 5;
    /// <summary>
    /// Seconds between hitting an evil mole and the end panel appearing.
    /// </summary>
    public float DelayAfterAlien = 2f;

    [Header("Mole Duration Settings")]
    public float MoleDurationMinTime;
    public float MoleDurationMaxTime;
    public AnimationCurve MoleDurationCurve;

    /// <summary>
    /// Divided by a mole's show time to get the speed passed to Show.
    /// </summary>
    public float MoleActiveAnimationLength;
    /// <summary>
    /// Multiplied by the mole Animator's Speed parameter to get the wait before a killed mole can
    /// spawn again.
    /// </summary>
    public float MoleDeathAnimLength;
    public float MoleMissAnimLength;

    [Header("Start Panel Movement Settings")]
    public Vector3 TargetPositionForStartPanel;
    /// <summary>
    /// Seconds the start panel takes to fade out once the start signal arrives.
    /// </summary>
    public float MoveTimeStart;
    public AnimationCurve MoveCurveStart;
    public float PostMovementDelayStart;
    public float MusicFadeTimeStart;

    [Header("End Panel Movement Settings")]
    public Vector3 TargetPositionForEndPanel;
    /// <summary>
    /// Seconds the end panel takes to fade in.
    /// </summary>
    public float MoveTimeEnd;
    public AnimationCurve MoveCurveEnd;

    /// <summary>
    /// Every key read here must be present, or the indexer throws; float and int parse with the
    /// invariant culture for float and the current culture for int.
    /// </summary>
    public void SetData(IInjectionBinder injector, Dictionary<string, string> dataValues)
    {
        GameDescription = dataValues["GameDescription"];
        GameDuration = float.Parse(dataValues["GameDuration"], CultureInfo.InvariantCulture);
        // Reward buckets arrive as a JSON array string and are parsed with PlayFab's JSON wrapper.
        MiniGameRewardBuckets = PlayFab.Json.JsonWrapper.DeserializeObject<MiniGameRewardBucket[]>(dataValues["MiniGameRewardBuckets"]);
        MaxStrikes = int.Parse(dataValues["MaxStrikes"]);
        ReadyDuration = float.Parse(dataValues["ReadyDuration"], CultureInfo.InvariantCulture);
        GoDuration = float.Parse(dataValues["GoDuration"], CultureInfo.InvariantCulture);
        VolumeModifier = float.Parse(dataValues["VolumeModifier"], CultureInfo.InvariantCulture);
        // Replaces the inspector default of 5 with the data value.
        MaxMultiplier = int.Parse(dataValues["MaxMultiplier"]);

        SpawnSlowestMinTime = float.Parse(dataValues["SpawnSlowestMinTime"], CultureInfo.InvariantCulture);
        SpawnSlowestMaxTime = float.Parse(dataValues["SpawnSlowestMaxTime"], CultureInfo.InvariantCulture);
        SpawnFastestMinTime = float.Parse(dataValues["SpawnFastestMinTime"], CultureInfo.InvariantCulture);
        SpawnFastestMaxTime = float.Parse(dataValues["SpawnFastestMaxTime"], CultureInfo.InvariantCulture);

        CommonSpawnFreq = int.Parse(dataValues["CommonSpawnFreq"]);
        UncommonSpawnFreq = int.Parse(dataValues["UncommonSpawnFreq"]);
        RareSpawnFreq = int.Parse(dataValues["RareSpawnFreq"]);
        EvilSpawnFreq = int.Parse(dataValues["EvilSpawnFreq"]);
        MaxEvilSpawns = int.Parse(dataValues["MaxEvilSpawns"]);

        CommonMultiplier = int.Parse(dataValues["CommonMultiplier"]);
        UncommonMultiplier = int.Parse(dataValues["UncommonMultiplier"]);
        RareMultiplier = int.Parse(dataValues["RareMultiplier"]);

        MoleDurationMinTime = float.Parse(dataValues["MoleDurationMinTime"], CultureInfo.InvariantCulture);
        MoleDurationMaxTime = float.Parse(dataValues["MoleDurationMaxTime"], CultureInfo.InvariantCulture);

        MoleDurationMinTime = float.Parse(dataValues["MoleDurationMinTime"], CultureInfo.InvariantCulture);
        MoleDurationMaxTime = float.Parse(dataValues["MoleDurationMaxTime"], CultureInfo.InvariantCulture);
        MoleActiveAnimationLength = float.Parse(dataValues["MoleActiveAnimationLength"], CultureInfo.InvariantCulture);
        MoleDeathAnimLength = float.Parse(dataValues["MoleDeathAnimLength"], CultureInfo.InvariantCulture);
        MoleMissAnimLength = float.Parse(dataValues["MoleMissAnimLength"], CultureInfo.InvariantCulture);

        // From the panel settings only these timings come from data; the curves, target positions,
        // title and PlayOnstart keep their inspector values.
        MoveTimeStart = float.Parse(dataValues["MoveTimeStart"], CultureInfo.InvariantCulture);
        PostMovementDelayStart = float.Parse(dataValues["PostMovementDelayStart"], CultureInfo.InvariantCulture);
        MusicFadeTimeStart = float.Parse(dataValues["MusicFadeTimeStart"], CultureInfo.InvariantCulture);

        MoveTimeEnd = float.Parse(dataValues["MoveTimeEnd"], CultureInfo.InvariantCulture);
    }
}
