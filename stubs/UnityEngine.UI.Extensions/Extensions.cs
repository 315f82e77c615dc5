// Stand-in for Unity UI Extensions (UnityEngine.UI.Extensions): only imported by src, so the namespace alone.
namespace UnityEngine.UI.Extensions { internal static class NamespaceMark { } }
