/*
 * Themes a Button through a ButtonReference in three steps: SetupTheme reads the button into the
 * reference, ReplaceTheme swaps in the theme's image, and ApplyTheme writes the result back. The
 * static ForAll helpers run one step over every registered instance. Instances is filled on enable
 * and emptied on disable. References is shared by all instances and holds each reference with a
 * location and a non-empty first short path. With an injected theme, Loaded runs the three steps
 * once and then destroys the component.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using Assets.Scripts.ThemeSwapping;

public class ButtonSwapCheck : strange.extensions.mediation.impl.View,IThemeSwapper
{
	public static List<ButtonReference> References = new List<ButtonReference>();
	static List<ButtonSwapCheck> Instances = new List<ButtonSwapCheck>();
	
    [Inject]
    public SlotGameTheme theme { get; set; }

	Button button;

    [HideInInspector]
    public ButtonReference reference = new ButtonReference();

    public static void SetupThemeForAll()
    {
        // Entries that test false, as destroyed Unity objects do, are skipped rather than called.
        for (int i = 0; i < Instances.Count; i++)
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
        
        if(!button)
			button = GetComponent<Button>();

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

        // Destroy waits until the end of the frame, so base.Loaded still runs; the removal then
        // triggers OnDisable, which drops this instance from Instances.
        Destroy(this);
        
        base.Loaded();
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        Instances.Remove(this);
    }

    public void SetupTheme()
    {
        if (!button)
            button = GetComponent<Button>();

		reference.SetData (button);

		if (reference.ButtonLocation != null && !string.IsNullOrEmpty(reference.ShortPath[0]))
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
