/*
 * Holds inspector-filled references for the main game screen, which the context mediates with
 * WhackAMoleMediator. These cover the panel views, timer, multiplier, bonus and strike texts with
 * their change animations, the ready and go fades, and the audio clips. They also include the mole
 * prefab, its placement values and a screen shake. The class has no behavior of its own.
 */
using Signals;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;

public class WhackAMoleView : View
{
    /// <summary>
    /// StartPanelView and StartPanel share a type, as do EndPanelView and EndPanel, but each field
    /// is assigned separately.
    /// </summary>
    public WhackAMoleStartPanelView StartPanelView;
    public WhackAMoleEndPanelView EndPanelView;

    [Header("General UI")]
    public WhackAMoleStartPanelView StartPanel;
    public WhackAMoleEndPanelView EndPanel;
    public Text TimerText;
    public Text MultiText;
    public Text BonusText;
    public Text StrikeText;
    public TextChangeAnimation TimerTextChangeAnimation;
    public TextChangeAnimation MultiTextChangeAnimation;
    public TextChangeAnimation BonusTextChangeAnimation;
    public TextChangeAnimation StrikeTextChangeAnimation;
    public UIFade ReadyImageFade;
    public UIFade GoImageFade;


    [Header("Audio Settings")]
    public AudioClip BackgroundMusic;
    public AudioClip ReadySound;
    public AudioClip GoSound;
    public AudioClip SpawnSound;
    public AudioClip KillSound;
    public AudioClip MissSound;


    [Header("Mole creation/placement")]
    public GameObject Canvas;
    public GameObject MoleParent;
    public GameObject MolePrefab;
    /// <summary>
    /// RowSize and ColSize default to 3 and Scale to 1 unless the inspector overrides them.
    /// </summary>
    public int RowSize = 3;
    public int ColSize = 3;
    public Vector2 Padding;
    public Vector2 Offset;
    public float Scale = 1f;

    [Header("Animations")]
    public ScreenShakeAnimation ScreenShakeAnimation;
}
