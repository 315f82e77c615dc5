/*
 * Tracks minigames by title and drives their windows. CreateMinigame wraps each IMiniGameSettings
 * in a MinigameContainer, InitializeMinigame feeds it catalog custom data, and AttachMinigameUI
 * binds it to a window's canvas group. A container only shows once it is initialized, attached and
 * unlocked, so those calls must come before OpenMinigame or TryOpenRandomMinigame. Visibility
 * changes go out through the injected show and hide window signals, and currentMinigame remembers
 * the last opened container so CloseMinigame can hide it.
 */
using System.Collections.Generic; 
 
using UnityEngine.UI;
using UnityEngine.Networking;
 
using System;
using UnityEngine;
using strange.extensions.context.impl;
using strange.extensions.injector.api;
using System.Security.Cryptography;
using Zalvelix.Extensions;
using ValraRia.Just;
using UnityEngine.Events;
using ValraRia.Utilities;
using ValraRia.Attributes;
using Items = PlayFab.ClientModels;

[System.Serializable]
public class MiniGamesManager
{

    public delegate void SetMiniGameAction(IInjectionBinder injector, Dictionary<string, string> customData);

    public class MinigameContainer
    {
        public MinigameContainer(IMiniGameSettings minigameSettings, ShowWindowSignal showSignal, HideWindowSignal hideSignal)
        {
            MinigameSettings = minigameSettings;
            m_showWindowSignal = showSignal;
            m_hideWindowSignal = hideSignal;
            m_attached = false;
            locked = false;
            IsActive = false;
        }

        public string WindowName { get; private set; }

        ShowWindowSignal m_showWindowSignal;
        HideWindowSignal m_hideWindowSignal;
        IMiniGameSettings m_minigameSettings;
        CanvasGroup m_canvasGroup;

        public bool locked;
        public bool IsActive { get; private set; }
        bool m_initalized;
        bool m_attached;


        public IMiniGameSettings MinigameSettings
        {
            get => m_minigameSettings;
            private set => m_minigameSettings = value;
        }
        
        /// <summary>
        /// The requested state is cut down by three gates, so a locked, uninitialized or unattached
        /// container always ends inactive, and signals fire only on a real change. Example:
        /// IsActive false and SetActive(true) while locked gives active false and no signal, and
        /// alpha stays 0 if attached.
        /// </summary>
        public void SetActive(bool active)
        {
            active &= m_initalized;
            active &= m_attached;
            active &= !locked;

            if(!IsActive && active)
            {
                //we're not visible, need to show
                m_showWindowSignal.Dispatch(WindowName);
            }

            if (IsActive && !active)
            {
                //we are currently visible, need to hide
                m_hideWindowSignal.Dispatch(WindowName);
            }

            IsActive = active;
            //now set the canvas group alpha
            if (m_attached)
            {
                //if we're attached to the UI, we need to turn on/off visibility
                m_canvasGroup.alpha = IsActive ? 1f : 0f;
                m_canvasGroup.blocksRaycasts = IsActive;
                m_canvasGroup.interactable = IsActive;
            }
        }

        
        /// <summary>
        /// Returns false without marking anything when no settings exist; otherwise the injector
        /// and custom data reach the settings and the container counts as initialized.
        /// </summary>
        public bool InitalizeMinigame(IInjectionBinder injector, Dictionary<string, string> customData)
        {
            if (m_minigameSettings == null) return false;
            m_minigameSettings.SetData(injector, customData);
            m_initalized = true;
            return true;
        }

        /// <summary>
        /// m_canvasGroup is filled through RequireComponent for SetActive to drive later, and
        /// IsActive is seeded from the window's WindowView.IsShowing, or false when there is none.
        /// </summary>
        public void AttachMinigameUI(GameObject window)
        {
            window.RequireComponent(ref m_canvasGroup);
            WindowName = window.name;
            m_attached = true;
            WindowView isActive = window.GetComponent<WindowView>();
            IsActive = isActive? isActive.IsShowing: false;
        }

        public override int GetHashCode()
        {
            return WindowName.GetHashCode() * 17 + m_minigameSettings.GetHashCode();
        }
        
        /// <summary>
        /// Two containers count as equal whenever their hash codes match; no field is compared
        /// directly.
        /// </summary>
        public override bool Equals(object obj)
        {
            MinigameContainer mgc = obj as MinigameContainer;
            if (mgc == null) return false;
            return GetHashCode() == mgc.GetHashCode();
        }
    }

    /// <summary>
    /// Last container that actually became active through OpenMinigame or TryOpenRandomMinigame;
    /// CloseMinigame clears it.
    /// </summary>
    MinigameContainer currentMinigame = null;

    [Inject]
    public ShowWindowSignal ShowWindowSignal { get; set; }
    [Inject]
    public HideWindowSignal HideWindowSignal { get; set; }

    /// <summary>
    /// Both collections hold the same containers: the dictionary answers lookups by MiniGameTitle,
    /// and the list keeps creation order for the int indexer and random selection.
    /// </summary>
    Dictionary<string, MinigameContainer> m_existingMinigames = new Dictionary<string, MinigameContainer>();
    List<MinigameContainer> m_minigames = new List<MinigameContainer>();

    [Obsolete("Use CreateMinigame instead")]
    public void AddMiniGame(string name, SetMiniGameAction callBack)
    {
    }

    /// <summary>
    /// A null argument does nothing, and settings whose title is already registered are ignored, so
    /// the first container is kept.
    /// </summary>
    public void CreateMinigame(IMiniGameSettings minigameSettings)
    {
        if (minigameSettings == null) return;

        MinigameContainer container = null;
        if (!m_existingMinigames.TryGetValue(minigameSettings.MiniGameTitle, out container))
        {
            container = new MinigameContainer(minigameSettings, ShowWindowSignal, HideWindowSignal);
            m_minigames.Add(container);
            m_existingMinigames[minigameSettings.MiniGameTitle] = container;
        }
    }

    /// <summary>
    /// The callback runs synchronously once every catalog item has been tried, even when none
    /// matched a registered minigame.
    /// </summary>
    public void InitializeAllMinigames(Items.GetCatalogItemsResult GetCatalogItemsResult, IInjectionBinder injector, UnityAction callBack = null)
    {
        for (int i = 0; i < GetCatalogItemsResult.Catalog.Count; i++)
        {
            Items.CatalogItem catItem = GetCatalogItemsResult.Catalog[i];
            InitializeMinigame(catItem, injector);
        }

        if (callBack != null) callBack();
    }

    public void InitializeAllMinigames(Dictionary<string, Items.CatalogItem> CatalogueDictionary, IInjectionBinder injector, UnityAction callBack = null)
    {
        foreach (var kvp in CatalogueDictionary)
        {
            InitializeMinigame(kvp.Value, injector);
        }

        if (callBack != null) callBack();
    }

    public void InitializeMinigame(Items.CatalogItem catItem, IInjectionBinder injector)
    {
        // CustomData is parsed into a string dictionary. The catalog ItemId must equal a
        // registered MiniGameTitle for anything to happen, so unmatched items are skipped.
        Dictionary<string, string> customDataDictionary = catItem.CustomData.PlayfabJsonToObject<Dictionary<string, string>>();
        MinigameContainer container = null;
        if (m_existingMinigames.TryGetValue(catItem.ItemId, out container))
        {
            container.InitalizeMinigame(injector, customDataDictionary);
        }
    }

    public void AttachMinigameUI(IMiniGameSettings minigameSettings, GameObject window)
    {
        MinigameContainer container = null;
        if (m_existingMinigames.TryGetValue(minigameSettings.MiniGameTitle, out container))
        {
            container.AttachMinigameUI(window);
            // Forces the freshly attached window hidden. If the window was showing, this
            // dispatches the hide signal and zeroes alpha, raycasts and interaction.
            container.SetActive(false);
        }
    }
    [Obsolete("Use InitializeAllMinigames instead")]
    public void SetMiniGamesData(Items.GetCatalogItemsResult GetCatalogItemsResult, IInjectionBinder injector, UnityEngine.Events.UnityAction callBack)
    {
        InitializeAllMinigames(GetCatalogItemsResult, injector, callBack);
    }

    [Obsolete("Use InitializeAllMinigames instead")]
    public void SetMiniGamesData(Dictionary<string, Items.CatalogItem> CatalogueDictionary, IInjectionBinder injector, UnityEngine.Events.UnityAction callBack)
    {
        InitializeAllMinigames(CatalogueDictionary, injector, callBack);
    }

    [Obsolete("Use InitializeMinigame instead")]
    public void SetMiniGameData(Items.CatalogItem catItem, IInjectionBinder injector)
    {
        InitializeMinigame(catItem, injector);
    }

    /// <summary>
    /// Locking an active container hides it at once. Unlocking never reopens it, and an unknown
    /// title is ignored.
    /// </summary>
    public void SetMinigameLocked(string minigameTitle, bool locked)
    {
        MinigameContainer container = null;
        if (m_existingMinigames.TryGetValue(minigameTitle, out container))
        {
            container.locked = locked;
            if (container.IsActive)
            {
                container.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Picks evenly among unlocked containers. Random.Range with ints excludes the upper bound, so
    /// index lies in 0..count-1. Example: [A locked, B, C] gives count 2; with index 1, B
    /// decrements it to 0 and is passed over, and C is opened.
    /// </summary>
    public bool TryOpenRandomMinigame()
    {
        int unlockedMinigameCount = 0;
        for (int i=0; i<m_minigames.Count; i++)
        {
            if (m_minigames[i].locked) continue;
            unlockedMinigameCount++;
        }

        if (unlockedMinigameCount < 1) return false;

        int index = UnityEngine.Random.Range(0, unlockedMinigameCount);
        for (int i = 0; i < m_minigames.Count; i++)
        {
            if (m_minigames[i].locked) continue;
            // If the chosen container fails a gate and stays inactive, index is already at or
            // below zero, so each later unlocked container is tried in turn; false comes back only
            // when none activates.
            if (index-- > 0) continue;
            m_minigames[i].SetActive(true);
            if (m_minigames[i].IsActive)
            {
                currentMinigame = m_minigames[i];
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// currentMinigame is only replaced when the container really became active.
    /// </summary>
    public void OpenMinigame(string minigameTitle)
    {
        MinigameContainer container = null;
        if (m_existingMinigames.TryGetValue( minigameTitle, out container))
        {
            container.SetActive(true);
            if (container.IsActive)
            {
                currentMinigame = container;
            }
        }
    }

    /// <summary>
    /// With nothing open, this just leaves currentMinigame null.
    /// </summary>
    public void CloseMinigame()
    {
        if(currentMinigame != null)
        {
            currentMinigame.SetActive(false);
        }
        currentMinigame = null;
    }

    public bool Contains(string item)
    {
        return m_existingMinigames.ContainsKey(item);
    }

    public int Count
    {
        get
        {
            return m_minigames.Count;
        }
    }

    [SerializeField]
    [ReadOnly]
    List<string> _windowNamesOfMiniGames = new List<string>();
    /// <summary>
    /// Returns null for an unknown title instead of throwing.
    /// </summary>
    public MinigameContainer this[string minigameTitle]
    {
        get
        {
            MinigameContainer container = null;
            m_existingMinigames.TryGetValue(minigameTitle, out container);
            return container;
        }
    }

    /// <summary>
    /// Indexes in creation order; out-of-range values throw from the list.
    /// </summary>
    public MinigameContainer this[int index]
    {
        get
        {
            return m_minigames[index];
        }
    }


}
