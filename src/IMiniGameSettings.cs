using System.Collections.Generic;
using strange.extensions.injector.api;

/// <summary>
/// A mini-game's settings component: named by its catalogue title and filled from the catalogue item's custom data.
/// </summary>
public interface IMiniGameSettings
{
    string MiniGameTitle { get; set; }
    void SetData(IInjectionBinder injector, Dictionary<string, string> dataValues);
}
