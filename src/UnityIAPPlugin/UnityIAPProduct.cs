/*
 * Serializable description of one purchasable product: its type, its id, and its Apple and Google
 * store identifiers.
 */
using System;
using UnityEngine.Purchasing;

namespace UnityIAPPlugin {
    [Serializable]
    public class UnityIAPProduct {

        public ProductType ProductType;
        public string ProductId;

        public string AppleStoreIdentifier;
        public string GoogleStoreIdentifier;

    }
}
