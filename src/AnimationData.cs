/*
 * Holds the tuning values that the animation components read through their data field: durations,
 * eases, sizes, curves and prefabs, grouped by effect. It is a ScriptableObject created from the
 * Data/Animation asset menu.
 */
using UnityEngine;
using DG.Tweening;

[CreateAssetMenu(menuName = "Data/Animation")]
public class AnimationData : ScriptableObject
{
    [Header("Button Press")]
    public float PressDownDuration;
    /// <summary>
    /// ButtonPressAnimation uses this as an absolute uniform scale, not a multiple of the button's
    /// own scale: 0.9 gives (0.9, 0.9, 0.9).
    /// </summary>
    public float PressDownToSize;
    public Ease PressDownEase;
    [Space(10)]
    public float PressBackDuration;
    public Ease PressBackEase;

    [Header("Popup")]
    public float PopupMoveDuration;
    public Ease PopupMoveEase;

    [Header("Screen Shake")]
    public float ScreenShakeDuration;
    public Vector3 ScreenShakeAmount;
    [Range(0,50)]
    public int ScreenShakeVibrato;
    [Range(0, 90)]
    public float ScreenShakeRandomness;
    public Ease ScreenShakeEase;

    [Header("Pulse")]
    public float TimeBetweenPulses;
    public float PulseDuration;
    public Vector3 PulsePunch;
    [Range(0,50)]
    public int PulseVibrato;
    [Range(0, 1)]
    public float PulseElasticity;
    public Ease PulseEase;

    [Header("Text Change")]
    public float TextScaleUpDuration;
    /// <summary>
    /// TextChangeAnimation sets x and y of its scale target to this and z to 1, as an absolute
    /// scale rather than a multiple of the resting one.
    /// </summary>
    public float TextScaleUpSize;
    public Color TextColorChange;
    [System.Obsolete("Use TextScaleUpCurve instead")]
    public  Ease TextScaleUpEase;
    /// <summary>
    /// TextChangeAnimation reads the two curves; the obsolete Ease fields beside them are not read
    /// there.
    /// </summary>
    public AnimationCurve TextScaleUpCurve;
    [Space(10)]
    public float TextScaleBackDuration;
    [System.Obsolete("Use TextScaleBackCurve instead")]
    public Ease TextScaleBackEase;
    public AnimationCurve TextScaleBackCurve;

    [Header("Cover Fade")]
    public float CoverFadeDuration;
    public Ease CoverFadeEase;

    [Header("Win")]
    public float SymbolPunchDuration;
    public float SymbolPunchTo;
    public AnimationCurve SymbolPunchCurve;
    public float SymbolPulseDuration;
    public Ease SymbolPulseEase;
    [Space(10)]
    public float PayoutPulseDuration;
    public float PayoutPulseTo;
    public Ease PayoutPulseEase;
    [Space(10)]
    public GameObject WinSmallParticlesPrefab;
    public GameObject WinMediumParticlesPrefab;
    public GameObject WinBigParticlesPrefab;

    [Header("Title Drift")]
    public Vector3 TitleDriftAmount;
    public float TitleDriftDuration;
    public Ease TitleDriftEase;

    [Header("Card Spawn")]
    public float CardSpawnScaleUpAmount;
    public float CardSpawnScaleUpDuration;
    public Ease CardSpawnScaleUpEase;
    [Space(10)]
    public float CardSpawnScaleBackDuration;
    public Ease CardSpawnScaleBackEase;
    [Space(10)]
    public float CardSpawnFadeDuration;
    public Ease CardSpawnFadeEase;

    [Header("Transform Bump Up Down")]
    public float BumpUpDuration;
    /// <summary>
    /// Multiplier on the resting scale for ScaleUpDownAnimation: 1.2 on a scale of (1, 1, 1) bumps
    /// to (1.2, 1.2, 1.2).
    /// </summary>
    public float BumpUpSize;
    public Ease BumpUpEase;
    [Space(10)]
    public float BumpBackDuration;
    public Ease BumpBackEase;

    [Header("Transform Pulse Up Down")]
    public float TransformPulseAmount;
    public float TransformPulseDuration;
    public Ease TransformPulseEase;

    [Header("Ghost")]
    public Vector3 GhostIdleScaleAmount;
    public float GhostIdleScaleDuration;
    public Ease GhostIdleEase;
    [Space(10)]
    public Vector3 GhostIdleMoveAmount;
    public float GhostIdleMoveDuration;
    [Space(10)]
    public float GhostHitRotationAmount;
    public float GhostHitRotationDuration;
    public Ease GhostHitRotationEase;
    [Space(10)]
    public float GhostHitPunchAmount;
    public float GhostHitPunchDuration;
    public Ease GhostHitPunchEase;

    [Header("Alien")]
    public Vector3[] AlienIdlePositions;
    public float AlienIdleMoveDuration;
    public Ease AliendIdleMoveEase;
    [Space(10)]
    public Vector3 AlienHitShakeAmount;
    public float AlienHitShakeDuration;
    public Ease AlienHitShakeEase;
    [Space(10)]
    public float AlienHitScaleTo;
    public float AlienHitScaleDuration;
    public Ease AlienHitScaleEase;
    [Space(10)]
    public float AlienHitFadeDuration;
    public Ease AlienHitFadeEase;

    [Header("Bomb")]
    public float BombRotateItemAmount;
    public float BombRotateItemDuration;
    public Ease BombRotateItemEase;
    [Space(10)]
    public float BombScaleItemDuration;
    public Ease BombScaleItemEase;
    [Space(10)]
    public float BombMoveItemsDuration;
    public Ease BombMoveItemsEase;
}
