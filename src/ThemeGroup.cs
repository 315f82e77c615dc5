/*
 * Asset that holds themes and game resources keyed by theme name, with a stored current name used
 * to pick one of each.
 */
using UnityEngine;
using ValraRia.Collections;

[CreateAssetMenu(fileName = "ThemeGroup", menuName = "ThemeGroup", order = 3)]
public class ThemeGroup : ScriptableObject
{
    /// <summary>
    /// Concrete closed types over the generic dictionary, so both maps can be serialized fields.
    /// </summary>
    [System.Serializable]
    public class ThemeDictionary : SerializableObjectDictionary<string, Theme> {
        public ThemeDictionary() : base("Key", "Value", "New Key") { }
    }

    [System.Serializable]
    public class ResourceDictionary : SerializableObjectDictionary<string, SlotGameResources> {
        public ResourceDictionary() : base("Key", "Value", "New Key") { }
    }

    [SerializeField]
    private string m_currentThemeName = "Blueberi";

    public ThemeDictionary themes = new ThemeDictionary();
    public ResourceDictionary resources = new ResourceDictionary();

    public string CurrentThemeName {
        get {
            return m_currentThemeName;
        }
        set {
            m_currentThemeName = value;
        }
    }

    /// <summary>
    /// An empty or null name returns null silently, while a name with no entry logs a warning and
    /// returns null. CurrentGameResources follows the same rules against the resources map, so the
    /// two can disagree when only one map has the name.
    /// </summary>
    public Theme CurrentTheme {
        get {
            if (string.IsNullOrEmpty(CurrentThemeName))
                return null;

            Theme t = null;
            if (themes.TryGetValue(CurrentThemeName, out t))
                return t;
        
            Debug.LogWarning("Chosen Theme Name "+CurrentThemeName + " was not found");

            return null;
        }
    }

    public SlotGameResources CurrentGameResources {
        get {
            if (string.IsNullOrEmpty(CurrentThemeName))
                return null;

            SlotGameResources sgr = null;
            if (resources.TryGetValue(CurrentThemeName, out sgr))
                return sgr;
        
            Debug.LogWarning("Chosen Theme Name "+CurrentThemeName + " was not found");

            return null;
        }
    }
}
