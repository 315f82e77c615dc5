/*
 * Runs each entry of commandList in list order as one composite command asset. Every entry gets
 * the same CommandStateCache, so changes one command makes to it are seen by later ones.
 */
using System.Collections.Generic;
using UnityEngine;
using ValraRia.API;

namespace ValraRia.Models
{
    [CreateAssetMenu(fileName = "Macro Command", menuName = "ScriptableObject Asset/ValraRia/Delegators/Commands/Macro")]
    public class MacroCommandData : DelegatorCommandData
    {
        public List<DelegatorCommandData> commandList = new List<DelegatorCommandData>();

        public override void Execute(CommandStateCache state)
        {
            if (state == null)
                return;

            for(int i = 0; i < commandList.Count; i++)
            {
                DelegatorCommandData cmd = commandList[i];

                // Null or destroyed entries are skipped without stopping the rest.
                if (!cmd)
                    continue;

                cmd.Execute(state);
            }
        }
    }
}
