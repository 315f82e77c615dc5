using UnityEngine;

namespace ValraRia.Models
{
    /// <summary>
    /// ValidatorContractModel uses a serialized object called "ValidatorPayload". 
    /// Wich serve´s as the argument that shall be passed to this models, and 
    /// then perfom Valdidate and Assert onto them.
    /// </summary>
    public abstract class ValidatorContractModel : ScriptableObject
    {
        /// <summary>
        /// Validate will perform a logic onto the target data
        /// by returning a boolean argument. If any condition is met,
        /// this method will return false.
        /// </summary>
        public abstract bool Validate(ValidatorPayload data);

        /// <summary>
        /// Will validate and perform a action if the contract fails.
        /// As well as perform a log to a logging object.
        /// </summary>
        public abstract bool Assert(ValidatorPayload data);

        /// <summary>
        /// Serialized Object that acts as a ValidatorContractModel Dependency.
        /// </summary>
        public class ValidatorPayload : ScriptableObject
        {
            /// <summary>
            /// Hidden in the inspector but still serialized, so the link to the contract is kept
            /// with the payload.
            /// </summary>
            [HideInInspector]
            [SerializeField] protected ValidatorContractModel validator = null;

            /// <summary>
            /// Factory method for validator payloads.
            /// </summary>
            public static T Create<T>(ValidatorContractModel tester) where T : ValidatorContractModel.ValidatorPayload, new()
            {
                // ScriptableObject instances come from CreateInstance. The new() constraint is not
                // what builds the payload.
                T rtn = ValidatorContractModel.ValidatorPayload.CreateInstance<T>();
                // The payload keeps a reference to the contract that will test it.
                rtn.validator = tester;

                return rtn;
            }
        }
    }
}
