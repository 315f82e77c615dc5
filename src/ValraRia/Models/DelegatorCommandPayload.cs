/*
 * Obsolete asset that pairs a DelegatorCommandData with a CommandStateCache. Create<T>
 * instantiates a subclass at runtime and stores the given command in the protected delegator
 * field. Execute does nothing here, so only subclass overrides give it behavior.
 */
using System;
using UnityEngine;
using ValraRia.API;

namespace ValraRia.Models
{
    [Serializable]
    [Obsolete("This class has been rendered obsolete due to lack of prefab support, move code to their CommandDatas")]
    public class DelegatorCommandPayload : ScriptableObject
    {
        [HideInInspector]
        [SerializeField]
        protected DelegatorCommandData delegator;

        [HideInInspector]
        public CommandStateCache parameters;
        
        public static T Create<T>(DelegatorCommandData command) where T : DelegatorCommandPayload
        {
            var instance = ScriptableObject.CreateInstance<T>();
            instance.delegator = command;
            return instance;
        }

        public virtual void Execute(SceneObjectCache state)
        {
            return;
        }
    }
}
