/*
 * Base asset type for commands that act on a shared CommandStateCache.
 */
using UnityEngine;
using ValraRia.API;

namespace ValraRia.Models
{
    public abstract class DelegatorCommandData : ScriptableObject
    {
        public abstract void Execute(CommandStateCache state);
    }
}
