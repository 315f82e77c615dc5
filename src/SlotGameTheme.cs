/*
 * Defines a theme asset that restyles the active slot scene, plus reference types that record each
 * themable image, text and button. SetupTheme scans the active scene for objects marked with
 * swap-check components and stores an ImageReference, TextReference or ButtonReference for each
 * one. ReplaceTheme asks every stored reference to compute its replacement sprite or color from
 * this asset. ApplyTheme writes those replacements onto the UI and pushes colors, prefabs, IDs and
 * sprites into scene components. The three must run in that order, because each one reads what the
 * previous one stored.
 */
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.SceneManagement;

using UnityEngine.UI;
using TMPro;
using ValraRia.Collections;
using static TextReference;

/// <summary>
/// Closes the generic serializable dictionary over string keys and Sprite values so it can be a
/// field on the asset. The constructor only forwards three fixed strings to the base constructor.
/// </summary>
[System.Serializable]
public class SpriteDictionary : SerializableObjectDictionary<string, Sprite>
{ 
    public SpriteDictionary() : base("Key", "Value", "New Key") { }
}

[CreateAssetMenu(fileName = "SlotGameTheme", menuName = "SlotGameTheme", order = 3)]
public class SlotGameTheme : Theme
{
    public string ThemeName;

    [Header("PlayFab Data")]
    public string TitleID;

    [Header("Obnerex Data")]
    public string ApiToken;
    public string ClientID;

    [Header("Tournament Data")]
    public string ServerBuildVersion;
    public string GameMode;

    [Header("Text Colors")]
    public Color PrimaryTextColor;
    public Color SecondaryTextColor;
    public Color TournamentPrimaryTextColor;
    public Color TournamentSecondaryTextColor;
    public Color ActiveButtonTextColor;
    public Color DeactivatedButtonTextColor;
    public Color PayoutTableTextColor;
    public Color PayoutTableMaxAwardTextColor;

    [Header("Other")]
    public RuntimeAnimatorController MainButtonAnimator;
    public GameObject StoreItemPrefab;
    public GameObject ButtonPFPrefab;
    public GameObject LeaderboardRowPrefab;
    public string ThemeMusicID;
    public Sprite PaylinesMenuAvailable;
    public Sprite PaylinesMenuUnavailable; 
    public SlotGameResources GameResources;

    [Header("Mini Games")]
    public Sprite[] MemoryGameCardBacks = new Sprite[8];
    public Sprite[] WhackAMoleGhosts = new Sprite[4];

    [Space(20)]
    public List<ImageReference>  ArtAssets = new List<ImageReference>();
    public List<TextReference>   TextAssets = new List<TextReference>();
    public List<ButtonReference> ButtonAssets = new List<ButtonReference>();
    /// <summary>
    /// Maps an original sprite's name to its themed sprite; the reference types look up their
    /// Keycode here.
    /// </summary>
    public SpriteDictionary spriteMap = new SpriteDictionary();

    public override void SetupTheme()
    {

        // Cleared first so that running setup again rebuilds the lists instead of appending to
        // them.
        ArtAssets.Clear();
        TextAssets.Clear();
        ButtonAssets.Clear();

        GameObject[] rootOBJS = SceneManager.GetActiveScene().GetRootGameObjects();
        List<GameObject> SceneObjs = new List<GameObject>();
        // Gathers every root object and all its descendants, including inactive ones because of
        // the true argument.
        for (var i = 0; i < rootOBJS.Length; i++)
        {
            SceneObjs.Add(rootOBJS[i]);
            Transform[] children = rootOBJS[i].GetComponentsInChildren<Transform>(true);
            for (int x = 0; x < children.Length; x++)
			{
                SceneObjs.Add(children[x].gameObject);
            }
        }

        for (int i = 0; i < SceneObjs.Count; i++)
        {
            if (SceneObjs[i].GetComponent<SpriteSwapCheck>())
            {
                ImageReference ir = new ImageReference();
                ir.SetData(SceneObjs[i].GetComponent<Image>());
                // SetData returns early when the object has no Image or sprite, which leaves
                // ImageLocation null. It leaves ShortPath empty when Path has no single brace. In
                // either case the entry is dropped.
                if (ir.ImageLocation != null && ir.ShortPath != string.Empty)
                { 
                    ArtAssets.Add(ir);
                }
            }

            if (SceneObjs[i].GetComponent<TextSwapChecker>())
            {
                TextReference tr = new TextReference();
                tr.SetData(SceneObjs[i].GetComponent<Text>(), SceneObjs[i].GetComponent<TextSwapChecker>().Type);
                // A missing Text component leaves Type at None, so such objects are dropped here
                // too.
                if (tr.Type != TextType.None)
                { 
                    TextAssets.Add(tr);
                }
            }

            if (SceneObjs[i].GetComponent<ButtonSwapCheck>())
            {
                ButtonReference br = new ButtonReference();
                br.SetData(SceneObjs[i].GetComponent<Button>());
                // Kept only when SetData stored the button and the highlighted-state short path is
                // not the empty string.
                if (br.ButtonLocation != null && br.ShortPath[0] != string.Empty)
                {
                    ButtonAssets.Add(br); 
                }
            }
        } 
    }

    public override void ReplaceTheme()
    {
        // Fills each reference's replacement from this theme. ApplyTheme later writes those
        // values, so this must run first.
        for (int i = 0; i < ArtAssets.Count; i++)
        {
            ArtAssets[i].ReplaceImage(this);
        }

        for (int i = 0; i < TextAssets.Count; i++)
        {
            // TextType.None has no case, so its replacement color stays untouched; SetupTheme
            // never stores such entries anyway.
            switch (TextAssets[i].Type)
            {
                case TextReference.TextType.Primary:
                    TextAssets[i].ReplaceColor(PrimaryTextColor);
                    break;
                
                case TextReference.TextType.Secondary:
                    TextAssets[i].ReplaceColor(SecondaryTextColor);
                    break;

                case TextReference.TextType.TournamentPrimary:
                    TextAssets[i].ReplaceColor(TournamentPrimaryTextColor);
                    break;
                
                case TextReference.TextType.TournamentSecondary:
                    TextAssets[i].ReplaceColor(TournamentSecondaryTextColor);
                    break;

                case TextReference.TextType.Button:
                    TextAssets[i].ReplaceColor(ActiveButtonTextColor);
                    break;
            } 
        }

        for (int i = 0; i < ButtonAssets.Count; i++)
        {
            ButtonAssets[i].ReplaceImage(this);
        }
    }

    /// <summary>
    /// Writes the stored replacements onto the scene, then copies theme values into specific scene
    /// components. Each FindObjectOfType call and the MainButton tag lookup must find an object. If
    /// one is missing, the method throws at that point and the later assignments are skipped.
    /// </summary>
    public override void ApplyTheme()
    {
        for (int i = 0; i < ArtAssets.Count; i++)
        {
            ArtAssets[i].ApplyTheme();
        }

        for (int i = 0; i < TextAssets.Count; i++)
        {
            TextAssets[i].ApplyTheme();
        }

        for (int i = 0; i < ButtonAssets.Count; i++)
        {
            ButtonAssets[i].ApplyTheme();
        }

        // Apply To CoreSlots
        CoreSlotsSettings css = FindObjectOfType<CoreSlotsSettings>();
        // Toggling enabled off and on after setting the fields makes Unity run OnDisable and
        // OnEnable again, so code in those callbacks sees the new colors. The same pattern repeats
        // for the components below.
        css.ActiveTextColor = ActiveButtonTextColor;
        css.DeactivatedTextColor = DeactivatedButtonTextColor;
        css.enabled = false;
        css.enabled = true;

        CoreSlotsView csv = FindObjectOfType<CoreSlotsView>();
        csv.ButtonInteractableTextColor = ActiveButtonTextColor;
        csv.ButtonNONInteractableTextColor = DeactivatedButtonTextColor;
        csv.enabled = false;
        csv.enabled = true;

        // Requires a GameObject tagged MainButton that carries an Animator. Its controller is
        // swapped, and its enabled flag is cycled the same way as the views.
        Animator AC = GameObject.FindGameObjectWithTag("MainButton").GetComponent<Animator>();
        AC.runtimeAnimatorController = MainButtonAnimator;
        AC.enabled = false;
        AC.enabled = true;

        // Apply To PlayFab
        FindObjectOfType<GameManagerContext>().playFabDataStore.TitleId = TitleID;

        // Apply to background music
        CoreSlotsView cSlotsView = FindObjectOfType<CoreSlotsView>();
        cSlotsView.SceneMusicName = ThemeMusicID;

        TournamentPanelView tournamentPanelView = FindObjectOfType<TournamentPanelView>();
        tournamentPanelView.StandardTimerColor = TournamentSecondaryTextColor;
        tournamentPanelView.enabled = false;
        tournamentPanelView.enabled = true;

        TournamentRewardLeaderBoardsView tournamentRewardView = FindObjectOfType<TournamentRewardLeaderBoardsView>();
        tournamentRewardView.TournamentRowPF = LeaderboardRowPrefab;
        tournamentRewardView.enabled = false;
        tournamentRewardView.enabled = true;
  
        TournamentEndPanelView tournamentEndPanelView = FindObjectOfType<TournamentEndPanelView>();
        tournamentEndPanelView.LeaderboardRowPF = LeaderboardRowPrefab;
        tournamentEndPanelView.enabled = false;
        tournamentEndPanelView.enabled = true;
 
        // The build version and game mode go to the data held by TournamentContext rather than to
        // a view, and nothing is cycled here.
        TournamentData tournamentData = FindObjectOfType<TournamentContext>().tournamentData;

        tournamentData.ServerBuildVersion = ServerBuildVersion;
        tournamentData.GameMode = GameMode;
       
        HelpMenuView helpView = FindObjectOfType<HelpMenuView>();
        helpView.PayoutTextColor = PayoutTableTextColor;
        helpView.MaxAwardColor = PayoutTableMaxAwardTextColor;
        helpView.enabled = false;
        helpView.enabled = true;

        PaylinesSlideMenuView paylinesSlideMenuView = FindObjectOfType<PaylinesSlideMenuView>();

        paylinesSlideMenuView.SelectedBGImage = PaylinesMenuAvailable;
        paylinesSlideMenuView.UnselectedBGImage = PaylinesMenuUnavailable;
        paylinesSlideMenuView.enabled = false;
        paylinesSlideMenuView.enabled = true;

        // Memory GAME
        MemoryGame.models.ModelMemoryGameSettings ModelMemoryGameSettings = FindObjectOfType<MemoryGame.models.ModelMemoryGameSettings>();
        ModelMemoryGameSettings.SpriteCardsBack = MemoryGameCardBacks;
        ModelMemoryGameSettings.enabled = false;
        ModelMemoryGameSettings.enabled = true;
    }
}


/// <summary>
/// Records one UI text, either a legacy Text or a TextMeshPro text. It holds the category that
/// decides which theme color the text receives, its original color, and the replacement computed
/// for it.
/// </summary>
[System.Serializable]
public class TextReference
{
    public enum TextType
    {
        None,
        Primary,
        Secondary,
        TournamentPrimary,
        TournamentSecondary,
        Button
    }

    public TextType Type;
    public Text     TextLocation;  
    public TextMeshProUGUI tmpText;

    public Color Color;
    public Color ReplacementColor;

    /// <summary>
    /// Classifies the text by exact color equality against the primary, secondary, tournament
    /// primary and tournament secondary colors, in that order. The first match wins, and any other
    /// color gives None. Example: a text whose color equals both p and s becomes Primary.
    /// </summary>
    public void SetData(Text t, Color p, Color s, Color tp, Color ts, Color b)
    {
        if (t == null)
            return;

        TextLocation = t;
        Color = t.color;
        if (Color == p)
            Type = TextType.Primary;
        else if (Color == s)
            Type = TextType.Secondary;
        else if (Color == tp)
            Type = TextType.TournamentPrimary;
        else if (Color == ts)
            Type = TextType.TournamentSecondary;
        else
            Type = TextType.None;
    }

    /// <summary>
    /// Used by SetupTheme: the category comes from the TextSwapChecker rather than from the color.
    /// A null text returns before anything is stored, so the fields keep their earlier values.
    /// </summary>
    public void SetData(Text t, TextType type)
    {
        if (t == null)
            return;

        TextLocation = t;
        Color = t.color;
        Type = type;

    }

    public void SetData(TextMeshProUGUI t, TextType type)
    {
        if (t == null)
            return;

        tmpText = t;
        Color = t.color;
        Type = type;
    }

    public void ReplaceColor(Color c)
    {
        ReplacementColor = c;
    }

    /// <summary>
    /// Uses the same mapping as the switch in SlotGameTheme.ReplaceTheme. A null theme or a None
    /// category leaves ReplacementColor unchanged.
    /// </summary>
    public void ReplaceColor(SlotGameTheme Theme)
    {
        if (!Theme)
            return;

        switch (Type)
        {
            case TextType.Button:
                ReplacementColor = Theme.ActiveButtonTextColor;
                break;
            case TextType.Primary:
                ReplacementColor = Theme.PrimaryTextColor;
                break;
            
            case TextType.Secondary:
                ReplacementColor = Theme.SecondaryTextColor;
                break;
            
            case TextType.TournamentPrimary:
                ReplacementColor = Theme.TournamentPrimaryTextColor;
                break;
            
            case TextType.TournamentSecondary:
                ReplacementColor = Theme.TournamentSecondaryTextColor;
                break;
            
            case TextType.None:
            default:
                break;
        }
    }

    /// <summary>
    /// Writes to whichever text components are set. ReplacementColor starts as the default all-zero
    /// Color, so calling this before a replace step turns the text transparent black.
    /// </summary>
    public void ApplyTheme()
    {
        if (TextLocation)
            TextLocation.color = ReplacementColor;

        if (tmpText)
            tmpText.color = ReplacementColor;
    }
}
 

/// <summary>
/// Records one Image with its original sprite and a path split at a brace, then computes and
/// applies a replacement sprite from a theme.
/// </summary>
[System.Serializable]
public class ImageReference
{
    public string Keycode;
    public string Path;
    public string ShortPath;
    public string ReplacementPath;
    public Image ImageLocation;
    public Sprite Image;
    public Sprite ReplacementImage;
    /// <summary>
    /// Set only when SetData finds a Path with exactly one brace. Every other method returns early
    /// while it is false.
    /// </summary>
    bool readyToSet = false;

    string basePath = "Assets/#!/Packages/_Themes/";
    string locator = "/{";

    /// <summary>
    /// Path is not filled here, so it must already hold a value when this runs; otherwise ShortPath
    /// stays empty. Example: Path "Art/Old/{ui/icon.png" splits into two parts and ShortPath
    /// becomes "ui/icon.png". A path with two braces gives three parts and is ignored.
    /// </summary>
    public void SetData(Image i)
    {
        if (i == null || i.sprite == null)
            return;

        ImageLocation = i;
        Image = i.sprite;
        Keycode = Image.name;
        ShortPath = string.Empty;

        if (string.IsNullOrEmpty(Path))
            return;

        string[] temp = Path.Split('{');
        if (temp.Length == 2)
        {
            ShortPath = temp[1];
            readyToSet = true;
        } 
    }

    /// <summary>
    /// Builds only the path, not the sprite. Example: theme "Red" with the ShortPath above gives
    /// basePath followed by "Red/{ui/icon.png".
    /// </summary>
    public void ReplaceImage(string Theme)
    {
        if (!readyToSet)
            return;

        ReplacementPath = string.Format("{0}{1}{2}{3}", basePath, Theme, locator, ShortPath);
    }

    public void ReplaceImage(SlotGameTheme Theme)
    {
        if (!readyToSet)
            return;

        if (!Theme)
            return;

        // On a missing key, TryGetValue leaves S null, so the replacement sprite is cleared while
        // the path is still built.
        Sprite S = null;
        Theme.spriteMap.TryGetValue(Keycode, out S);
        ReplacementPath = string.Format("{0}{1}{2}{3}", basePath, Theme.ThemeName, locator, ShortPath);
        ReplacementImage = S;
    }

    public void ApplyTheme()
    {
        if (!readyToSet)
            return;

        // A null replacement keeps the current sprite. Otherwise the enabled flag is cycled so the
        // Image runs OnDisable and OnEnable with the new sprite. The flag is then restored, so an
        // image that was disabled stays disabled.
        if (ReplacementImage != null)
        {
            bool enabledVal = ImageLocation.enabled;

            ImageLocation.sprite = ReplacementImage;
            ImageLocation.enabled = false;
            ImageLocation.enabled = true;
            ImageLocation.enabled = enabledVal;
        }
    }
}

/// <summary>
/// Same scheme as ImageReference, applied to a Button's sprite-swap states. The parallel arrays are
/// indexed 0 for highlighted, 1 for pressed and 2 for disabled.
/// </summary>
[System.Serializable]
public class ButtonReference
{
    public Button ButtonLocation;
    bool readyToSet = false;

    public string[] Keycode = new string[3];
    public string[] Path =  new string[3];
    public string[] ShortPath =  new string[3];
    public string[] ReplacementPath =  new string[3];

    public Sprite[] ButtonSpriteState = new Sprite[3];
    public Sprite[] ReplacementButtonSpriteState = new Sprite[3];

    string basePath = "Assets/#!/Packages/_Themes/";
    string locator = "/{";

    /// <summary>
    /// A state with no sprite on the button keeps whatever the array already held, and slots that
    /// are still null are skipped below. readyToSet turns true when any one slot's Path has exactly
    /// one brace.
    /// </summary>
    public void SetData(Button b)
    {
        if (b == null || b.targetGraphic == null) 
            return;

        ButtonLocation = b;
        if (b.spriteState.highlightedSprite != null)
            ButtonSpriteState[0] = b.spriteState.highlightedSprite;

        if (b.spriteState.pressedSprite != null)
            ButtonSpriteState[1] = b.spriteState.pressedSprite;

        if (b.spriteState.disabledSprite != null)
            ButtonSpriteState[2] = b.spriteState.disabledSprite;

        for (int i = 0; i < 3; i++)
        {
            if (ButtonSpriteState[i] == null)
                continue;

            Keycode[i] = ButtonSpriteState[i].name;
            ShortPath[i] = string.Empty;

            if (string.IsNullOrEmpty(Path[i]))
                continue;

            string[] pathParts = Path[i].Split('{');
            if (pathParts.Length == 2)
            {
                ShortPath[i] = pathParts[1];
                readyToSet = true;
            } 
        }
    }

    public void ReplaceImage(string Theme)
    {
        if (!readyToSet)
            return;

        for (int i = 0; i < 3; i++)
        {
            if (ButtonSpriteState[i] == null)
                continue;

            ReplacementPath[i] = string.Format("{0}{1}{2}{3}", basePath, Theme, locator, ShortPath[i]);
        }
    }

    public void ReplaceImage(SlotGameTheme Theme)
    {
        if (!readyToSet)
            return;

        if (!Theme)
            return;

        for (int i = 0; i < 3; i++)
        {
            if (ButtonSpriteState[i] == null)
                continue;

            Sprite S = null;
            // Unlike ImageReference, a missing key here also empties the path. Either way, the
            // slot's replacement sprite becomes null.
            if (Theme.spriteMap.TryGetValue(Keycode[i], out S))
                ReplacementPath[i] = string.Format("{0}{1}{2}{3}", basePath, Theme.ThemeName, locator, ShortPath[i]);
            else
                ReplacementPath[i] = string.Empty;

            ReplacementButtonSpriteState[i] = S;
        }
    }

    public void ApplyTheme()
    {
        if (!readyToSet)
            return;

        // A fresh SpriteState has all sprites null, so a state with no replacement ends up with no
        // sprite rather than keeping its old one.
        SpriteState NewSpriteState = new SpriteState();

        if (ReplacementButtonSpriteState[0] != null)
            NewSpriteState.highlightedSprite = ReplacementButtonSpriteState[0];

        if (ReplacementButtonSpriteState[1] != null)
            NewSpriteState.pressedSprite = ReplacementButtonSpriteState[1];

        if (ReplacementButtonSpriteState[2] != null)
            NewSpriteState.disabledSprite = ReplacementButtonSpriteState[2];

        // The Button's enabled flag is cycled and restored the same way as in
        // ImageReference.ApplyTheme.
        bool enabledVal = ButtonLocation.enabled;
        ButtonLocation.spriteState = NewSpriteState;
        ButtonLocation.enabled = false;
        ButtonLocation.enabled = true;
        ButtonLocation.enabled = enabledVal;
    }
}
