/// <summary>Theme lifecycle: collect, prepare, write to the scene.</summary>
public interface ITheme
{
    void SetupTheme();
    void ReplaceTheme();
    void ApplyTheme();
}
