// The slot scene's tournament part: the machine hears the lobby's tournament signals.
using System.Linq;
using UnityEngine;
using Zalvelix.Extensions.Context;
using static Zalvelix.Extensions.Context.InspectorContextPlugin;

namespace Host
{
    public static partial class Scenes
    {
        static partial void SlotTournament(GameObject contextRoot, InspectorContextPlugin inspector)
        {
            // The lobby binds these cross-context (its tournament panel listens from the start); a binding of the
            // slot context would be a second instance that the panel never hears.
            var shared = new[] { "OnSpinSignal", "GameStateChangeSignal", "OnTournamentHasStartedSignal", "OnExitTournamentSignal" };
            var commands = Get<CommandBindingDefinitionList>(inspector, "commands");
            commands.SetList(commands.ToList().Where(c => !shared.Contains(c.signalName)).ToList());
        }
    }
}
