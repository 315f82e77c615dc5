// Stand-in for Photon's PlayFab sample (namespace PhotonPlayFab): only imported by the code, nothing in it is called.
namespace PhotonPlayFab { internal static class NamespaceMark { } }
