/// <summary>
/// Which sign-in the legacy PlayFab login uses; stored in PlayerPrefs as an int.
/// </summary>
public enum LoginLinkType
{
    None,
    Custom,
    Android,
    Ios,
    Facebook,
    Kongregate,
    Steam,
    GameCenter,
    Google,
    LinkCustom
}
