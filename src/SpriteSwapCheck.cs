/*
 * Themes a UI Image through an ImageReference. SetupTheme loads the image into the reference,
 * ReplaceTheme swaps in the theme's image, and ApplyTheme writes it back; the static ForAll
 * helpers run one of these steps across every registered instance. Instances gains each component
 * on enable and loses it on disable. The shared References list keeps each reference with a
 * location and a non-empty short path. When a theme is injected, Loaded performs the three steps
 * once and then removes the component.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using Assets.Scripts.ThemeSwapping;

public class SpriteSwapCheck : strange.extensions.mediation.impl.View,IThemeSwapper
{
    public static List<ImageReference> References = new List<ImageReference>();
    static List<SpriteSwapCheck> Instances = new List<SpriteSwapCheck>();

    [Inject]
    public SlotGameTheme theme { get; set; }

    Image image;

    [HideInInspector]
    public ImageReference reference = new ImageReference();

    public static void SetupThemeForAll()
    {
        // Entries that test false, as destroyed Unity objects do, are skipped.
        for(int i=0; i<Instances.Count; i++)
        {
            if (!Instances[i])
                continue;

            Instances[i].SetupTheme();
        }
    }

    public static void ReplaceThemeForAll(SlotGameTheme theme)
    {
        for (int i = 0; i < Instances.Count; i++)
        {
            if (!Instances[i])
                continue;

            Instances[i].ReplaceTheme(theme);
        }
    }

    public static void ApplyThemeForAll()
    {
        for (int i = 0; i < Instances.Count; i++)
        {
            if (!Instances[i])
                continue;

            Instances[i].ApplyTheme();
        }
    }

    public override void OnEnable()
    {
        base.OnEnable();
        
        if (!image)
            image = GetComponent<Image>();
        Instances.Add(this);
    }

    public override void Loaded()
    {
        if (theme)
        {
            SetupTheme();
            ReplaceTheme(theme);
            ApplyTheme();
        }

        // Destroy takes effect at the end of the frame, so base.Loaded still runs afterwards, and
        // the resulting OnDisable takes this instance out of Instances.
        Destroy(this);

        base.Loaded();
    }

    protected override void OnDisable()
    {
        Instances.Remove(this);
        base.OnDisable();
    }
    
    public void SetupTheme()
    {
        if (!image)
            image = GetComponent<Image>();

        reference.SetData(image);

        if (reference.ImageLocation != null && !string.IsNullOrEmpty(reference.ShortPath))
            References.Add(reference);
        else if (References.Contains(reference))
            References.Remove(reference);
    }

    public void ReplaceTheme(SlotGameTheme theme)
    {
        reference.ReplaceImage(theme);
    }

    public void ApplyTheme()
    {
        reference.ApplyTheme();
    }
}
