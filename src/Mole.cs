/*
 * Drives one mole in the Whack-a-Mole grid. Show picks the sprite by type and plays the idle and
 * popup animations, while Hide and Kill lower the mole. Miss flashes an X that fades out a second
 * later. _up tracks whether the mole is raised, and it keeps Hide and Kill from acting on a mole
 * that is already down. EndGame restores the state that Kill and Miss change.
 */
using System.Collections;
using Signals;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;

public class Mole : View
{
    public Image Moleimage;
    public Mask MoleMask;
    public PopupAnimation PopupAnimation;
    public GhostIdleAnimation GhostIdleAnimation;
    public GhostHitAnimation GhostHitAnimation;

    public AlienIdleAnimation AlienIdleAnimation;
    public AlienHitAnimation AlienHitAnimation;

    public Image Ximage;
    public Sprite CommonMole;
    public Sprite UncommonMole;
    public Sprite RareMole;
    public Sprite EvilMole;

    public Transform AlienHitParent;
    private Transform StartParentTransform;

    public bool _up;
    /// <summary>
    /// Static, so the counter is shared by every mole and IDs stay distinct across the whole grid.
    /// </summary>
    private static int spawnID = 0;
    private Animator anim;

    public enum MoleType
    {
        Common,
        Uncommon,
        Rare,
        Evil
    }

    [Inject]
    public MoleClickedSignal MoleClickedSignal { get; set; }
    [Inject]
    public SlotGameResources GameResources { get; set; }

    public MoleType currentType { get; private set; }
    public int currentID { get; private set; }

    protected void Start()
    {
        anim = GetComponent<Animator>();
        // Captured once so EndGame can return a mole that Kill moved under AlienHitParent.
        StartParentTransform = transform.parent;
    }

    /// <summary>
    /// Undoes Kill's changes for Evil moles by re-enabling the mask and its image and restoring the
    /// parent. It also hides the X, clears the sprite and makes the mole image transparent.
    /// </summary>
    public void EndGame()
    {
        Ximage.color = new Color(Ximage.color.r, Ximage.color.g,
            Ximage.color.b, 0);

        StopAllCoroutines();
        Hide();

        MoleMask.enabled = true;
        MoleMask.GetComponent<Image>().enabled = true;
        Moleimage.sprite = null;
        Moleimage.color = new Color(Moleimage.color.r, Moleimage.color.g,
            Moleimage.color.b, 0);
        transform.SetParent(StartParentTransform);
    }

    public void MoleClicked()
    {
        MoleClickedSignal.Dispatch(this);
    }

    #region ShowAndHideAnimation
    public void Show(MoleType type, float animationSpeed)
    {
        // Each Show takes the next ID, e.g. three Shows across any moles give 0, 1 and 2.
        currentID = spawnID;
        spawnID++;

        GhostIdleAnimation.Stop();
        GhostHitAnimation.Stop();

        transform.rotation = Quaternion.Euler(Vector3.zero);

        currentType = type;

        switch (type)
        {
            case MoleType.Common:
                // The sprite is set in a callback.
                GameResources.FindAsset("WhackAMole", "CommonMole", (val) => { Moleimage.sprite = val; });
                GhostIdleAnimation.Play();
                break;
            case MoleType.Uncommon:
                // The lookup is keyed by the asset name matching the type, so the sprite fields on
                // this class are not used here.
                GameResources.FindAsset("WhackAMole", "UncommonMole", (val) => { Moleimage.sprite = val; });
                GhostIdleAnimation.Play();
                break;
            case MoleType.Rare:
                GameResources.FindAsset("WhackAMole", "RareMole", (val) => { Moleimage.sprite = val; });
                GhostIdleAnimation.Play();
                break;
            case MoleType.Evil:
                GameResources.FindAsset("WhackAMole", "EvilMole", (val) => { Moleimage.sprite = val; });
                AlienIdleAnimation.Play();
                break;
        }

        // The popup plays only when the mole was down, so a Show on a raised mole changes its type
        // and sprite without replaying it.
        if (_up == false)
        {
            PopupAnimation.Play();
        }

        Moleimage.color = new Color(Moleimage.color.r, Moleimage.color.g,
            Moleimage.color.b, 1);

        // Cancels a pending TurnXOff from an earlier Miss before the X is hidden.
        StopAllCoroutines();

        Ximage.color = new Color(Ximage.color.r, Ximage.color.g,
            Ximage.color.b, 0);

        _up = true;
    }

    public void Hide()
    {
        if (_up == true)
        {
            PopupAnimation.Play();
            StopAllCoroutines();

            Ximage.color = new Color(Ximage.color.r, Ximage.color.g,
                Ximage.color.b, 0);
        }
        _up = false;
    }

    /// <summary>
    /// Acts only on a raised mole, but always leaves _up false.
    /// </summary>
    public void Kill()
    {
        if (_up == true)
        {
            AlienIdleAnimation.Stop();
            GhostIdleAnimation.Stop();

            if (currentType == MoleType.Evil)
            {
                // An Evil mole is reparented and its Mask disabled so that its hit animation is
                // not clipped by the mask.
                transform.SetParent(AlienHitParent);
                MoleMask.GetComponent<Image>().enabled = false;
                MoleMask.enabled = false;
                AlienHitAnimation.Play();
            }
            else
            {
                GhostHitAnimation.Play();
            }
            PopupAnimation.Play();
        }

        _up = false;
    }
    #endregion
    #region HittedXAnimation

    public void Miss()
    {
        Ximage.color = new Color(Ximage.color.r, Ximage.color.g, Ximage.color.b, 1);
        // CrossFadeAlpha works on the canvas renderer alpha, which is separate from the color, so
        // this resets any earlier fade to 0 that would otherwise keep the X invisible.
        Ximage.CrossFadeAlpha(1, 0f, false);
        Ximage.GetComponent<ScaleUpDownAnimation>().Play();
        // Stopping first means repeated misses restart the one-second timer rather than stacking
        // fades.
        StopAllCoroutines();
        StartCoroutine(TurnXOff());
    }

    public IEnumerator TurnXOff()
    {	
        yield return new WaitForSeconds(1);
        // After one second the X fades to transparent over 0.3 seconds.
        Ximage.CrossFadeAlpha(0, .3f, false);
    }
    #endregion
}
