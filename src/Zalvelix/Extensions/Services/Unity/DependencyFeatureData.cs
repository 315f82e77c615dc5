/*
 * Empty ScriptableObject asset used only as an identity key for a feature.
 */
namespace Zalvelix.Extensions.Services.Unity {
    [UnityEngine.CreateAssetMenu(fileName = "Feature", menuName = "ScriptableObject Asset/ZalveLix/Dependency Feature")]
    public class DependencyFeatureData : UnityEngine.ScriptableObject { }
}
