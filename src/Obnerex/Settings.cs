/*
 * Holds static player values that any code can read or set, including PlayFab's parameters for
 * combined player info requests; until assigned they are null or false.
 */
using PlayFab.ClientModels;

namespace Obnerex
{
    /// <summary>
    /// The signed-in Obnerex player.
    /// </summary>
    public static class Settings
    {
        public static string PlayerId { get; set; }
        public static bool DeviceOnlyAuth { get; set; }
        public static GetPlayerCombinedInfoRequestParams InfoRequestParams { get; set; }
    }
}
