/*
 * Collects themable UI from the active scene. AddLocators walks every Image, Text and Button under
 * the scene roots, inactive ones included, and attaches a SpriteSwapCheck, TextSwapChecker or
 * ButtonSwapCheck to each one that lacks it. The resulting references are stored in ArtAssets,
 * TextAssets and ButtonAssets, and text references receive the five colors held here.
 * RemoveLocators empties the lists and strips those components again.
 */
using Zalvelix.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using ValraRia.Utilities;

[CreateAssetMenu(fileName = "SlotGameSetup", menuName = "SlotGameSetup", order = 3)]
public class SlotGameSetup : ScriptableObject
{
    public List<ImageReference> ArtAssets = new List<ImageReference>();
    public List<TextReference> TextAssets = new List<TextReference>();
    public List<ButtonReference> ButtonAssets = new List<ButtonReference>();
    public Color PrimaryTextColor;
    public Color SecondaryTextColor;
    public Color TournamentPrimaryTextColor;
    public Color TournamentSecondaryTextColor;
    public Color ButtonTextColor;

    public void AddLocators()
    {
        // The lists are rebuilt from scratch on each call. Components that already carry a checker
        // are skipped below, so their references are not added again.
        ArtAssets.Clear();
        TextAssets.Clear();
        ButtonAssets.Clear();
        List<Image> images = new List<Image>();
        List<Text> texts = new List<Text>();
        List<Button> buttons = new List<Button>();
        Dictionary<Image, SpriteSwapCheck> visitedImages = new Dictionary<Image, SpriteSwapCheck>();
        Dictionary<Text, TextSwapChecker> visitedTexts = new Dictionary<Text, TextSwapChecker>();
        Dictionary<Button, ButtonSwapCheck> visitedButtons = new Dictionary<Button, ButtonSwapCheck>();
        GameObject[] GameRootObjects = SceneManager.GetActiveScene().GetRootGameObjects();
        for (int i = 0; i < GameRootObjects.Length; i++)
        {
            images.AddRange(GameRootObjects[i].GetComponentsInChildren<Image>(true));
            texts.AddRange(GameRootObjects[i].GetComponentsInChildren<Text>(true));
            buttons.AddRange(GameRootObjects[i].GetComponentsInChildren<Button>(true));
        }

        for (int i = 0; i < images.Count; i++)
        {
            Image image = images[i];
            if (visitedImages.ContainsKey(image))
                continue;
            SpriteSwapCheck spriteSwapCheck = image.GetComponent<SpriteSwapCheck>();
            if (spriteSwapCheck)
                continue;
            // AddComponent on an active object runs OnEnable at once, which registers the new
            // checker in its static Instances list before SetupTheme fills the reference.
            spriteSwapCheck = image.gameObject.AddComponent<SpriteSwapCheck>();
            spriteSwapCheck.SetupTheme();

            ImageReference item = spriteSwapCheck.reference;
            // Only images whose reference has a location and a non-empty short path are listed and
            // marked visited.
            if (item.ImageLocation != null && item.ShortPath != string.Empty)
            {
                ArtAssets.Add(item);
                visitedImages[image] = spriteSwapCheck;
            }
        }

        for (int i = 0; i < texts.Count; i++)
        {
            Text text = texts[i];
            if (visitedTexts.ContainsKey(text))
                continue;
            TextSwapChecker textSwapChecker = text.GetComponent<TextSwapChecker>();
            if (textSwapChecker)
                continue;
            // Unlike images and buttons, SetupTheme is not called here; SetData supplies the text
            // together with this asset's primary, secondary, tournament and button colors.
            textSwapChecker = text.gameObject.AddComponent<TextSwapChecker>();

            TextReference item = textSwapChecker.reference;
            item.SetData(text, PrimaryTextColor, SecondaryTextColor, TournamentPrimaryTextColor, TournamentSecondaryTextColor, ButtonTextColor);
            // Texts resolved as None are left out of TextAssets.
            if (item.Type != TextReference.TextType.None)
            {
                TextAssets.Add(item);
                visitedTexts[text] = textSwapChecker;
            }
        }

        for (int i = 0; i < buttons.Count; i++)
        {
            Button button = buttons[i];
            if (visitedButtons.ContainsKey(button))
                continue;
            ButtonSwapCheck btnSwapCheck = button.GetComponent<ButtonSwapCheck>();
            if (btnSwapCheck)
                continue;
            btnSwapCheck = button.gameObject.AddComponent<ButtonSwapCheck>();
            btnSwapCheck.SetupTheme();

            ButtonReference item = btnSwapCheck.reference;
            // Buttons are marked visited before filtering, so even rejected ones are not processed
            // again.
            visitedButtons[button] = btnSwapCheck;
            if (item.ButtonLocation == null)
                continue;
            // A button is kept when at least one short path is non-empty: paths ["", "x"] pass,
            // while ["", null] are skipped.
            if (item.ShortPath.All(path => string.IsNullOrEmpty(path)))
                continue;
            ButtonAssets.Add(item);

        }
    }

    public void RemoveLocators()
    {
        ArtAssets.Clear();
        TextAssets.Clear();
        ButtonAssets.Clear();
        GameObject[] GameRootObjects = SceneManager.GetActiveScene().GetRootGameObjects();
        List<GameObject> gos = new List<GameObject>();
        for (int i = 0; i < GameRootObjects.Length; i++)
        {
            gos.Add(GameRootObjects[i]);
            // GetComponentsInChildren includes the root's own Transform, so each root lands in gos
            // twice; on the second visit its checkers are already gone.
            Transform[] ts = GameRootObjects[i].GetComponentsInChildren<Transform>(true);
            for (int j = 0; j < ts.Length; j++)
            {
                gos.Add(ts[j].gameObject);
            }
        }

        for (int i = 0; i < gos.Count; i++)
        {
            if(gos[i].GetComponent<SpriteSwapCheck>() != null)
            {
                // DestroyImmediate removes the component right away, with allowDestroyingAssets
                // true, so later GetComponent checks in this loop no longer find it.
                DestroyImmediate(gos[i].GetComponent<SpriteSwapCheck>(), true);
            }
            if (gos[i].GetComponent<TextSwapChecker>() != null)
            {
                DestroyImmediate(gos[i].GetComponent<TextSwapChecker>(), true);
            }
            if (gos[i].GetComponent<ButtonSwapCheck>() != null)
            {
                DestroyImmediate(gos[i].GetComponent<ButtonSwapCheck>(), true);
            }
        }
    }
}
