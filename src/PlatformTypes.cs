/// <summary>
/// Enumerates three platform kinds, with Desktop first, so Desktop is also the enum's default
/// value.
/// </summary>
public enum PlatformTypes
{
    Desktop,
    Android,
    Ios
}
