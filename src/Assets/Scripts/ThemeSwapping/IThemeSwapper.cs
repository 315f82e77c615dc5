namespace Assets.Scripts.ThemeSwapping
{
    /// <summary>A scene element that takes its look (sprite, button, text) from the slot theme.</summary>
    public interface IThemeSwapper
    {
        void SetupTheme();
        void ReplaceTheme(SlotGameTheme theme);
        void ApplyTheme();
    }
}
