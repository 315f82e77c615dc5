/*
 * Base asset type that declares the three theming steps a concrete theme implements.
 */
using UnityEngine;

public abstract class Theme : ScriptableObject, ITheme
{
    public abstract void SetupTheme();
    public abstract void ReplaceTheme();
    public abstract void ApplyTheme();
}
