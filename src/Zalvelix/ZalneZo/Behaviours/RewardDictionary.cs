/*
 * Serializable map from PayoutTypes to int, passing labels to its base.
 */
using System;
using ValraRia.Collections;

namespace Zalvelix.ZalneZo.Behaviours
{
    [Serializable]
    public class RewardDictionary : SerializableDictionary<PayoutTypes, int> 
    { 
        public RewardDictionary() : base("Key", "Value", "New Key") {}
    }
}
