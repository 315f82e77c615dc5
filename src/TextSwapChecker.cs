/*
 * Themes UI text, either TextMeshProUGUI or legacy Text, through a TextReference. SetupTheme loads
 * the text and the inspector-set Type into the reference, ReplaceTheme takes colors from the
 * theme, and ApplyTheme writes them back; static ForAll helpers run a step across all registered
 * instances. Enabled components sit in Instances until disabled, and the shared References list
 * keeps each reference whose type is not None. With an injected theme, Loaded runs the three steps
 * once and destroys the component.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.ThemeSwapping;
using ValraRia.Utilities;

public class TextSwapChecker : strange.extensions.mediation.impl.View,IThemeSwapper
{
    public static List<TextReference> References = new List<TextReference>();
    static List<TextSwapChecker> Instances = new List<TextSwapChecker>();

    [Inject]
    public SlotGameTheme theme { get; set; }

    /// <summary>
    /// Inspector-set type passed to every SetData call; the reference's own Type afterwards decides
    /// whether it joins References.
    /// </summary>
    public TextReference.TextType Type;

    Text text;

    TextMeshProUGUI tmpText;


    [HideInInspector]
    public TextReference reference = new TextReference();

    public static void SetupThemeForAll()
    {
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

        // A TextMeshProUGUI is preferred, and the legacy Text lookup runs only when the first call
        // reports false.
        if (!this.GetComponent(ref tmpText))
            this.GetComponent(ref text);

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

        // Destroy is deferred to the end of the frame, so base.Loaded still runs, and the
        // OnDisable it triggers removes this instance from Instances.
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
        // If both text fields are set, the TextMeshPro SetData runs last.
        if (text)
        {
			reference.SetData (text, Type);
		}

        if(tmpText)
        {
			reference.SetData(tmpText, Type);
		}

		if (reference.Type != TextReference.TextType.None)
            References.Add(reference);
        else if (References.Contains(reference))
            References.Remove(reference);
    }

    public void ReplaceTheme(SlotGameTheme theme)
    {
        reference.ReplaceColor(theme);
    }

    public void ApplyTheme()
    {
        reference.ApplyTheme();
    }
}
