/*
 * A sample savable asset showing how to turn its collections into a serializable form and back.
 * GetSerilizableObject snapshots the list and dictionaries into a private wrapper of plain arrays,
 * and SetSerilizableObject accepts only that wrapper type and copies its arrays back through
 * LoadTo. Reset empties everything.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using ValraRia.API;
using ValraRia.Collections;

namespace ValraRia.Models
{
    [CreateAssetMenu(fileName = "Example Savable Asset", menuName = "ScriptableObject Asset/ValraRia/Serialization/Example Savable Asset")]
    public class ExampleSavableAsset : ScriptableObject, IWoofSavable
    {
        public List<int> timesLevelPlayed = new List<int>();
        public LevelScoresDictionary levelScores = new LevelScoresDictionary();
        /// <summary>
        /// Private and of a plain Dictionary type, so Unity does not serialize it; it survives only
        /// through the wrapper's key and value arrays.
        /// </summary>
        private Dictionary<string, int> incompatible = new Dictionary<string, int>();

        /// <summary>Example <see cref="SerilizationWrapper"/> class structure</summary>
        [Serializable]
        private class SerilizationWrapper
        {
            public readonly int[] timesLevelPlayed;
            public readonly string[] levelScores_keys;
            public readonly int[] levelScores_values;

            public readonly string[] incompatible_keys;
            public readonly int[] incompatible_values;

            /// <summary>
            /// Each dictionary is split into parallel key and value arrays taken in the same
            /// enumeration order, so index i of the keys pairs with index i of the values.
            /// </summary>
            public SerilizationWrapper(ExampleSavableAsset asset)
            {
                timesLevelPlayed = asset.timesLevelPlayed.ToArray();

                levelScores_keys = asset.levelScores.Keys.ToArray();
                levelScores_values = asset.levelScores.Values.ToArray();

                incompatible_keys = asset.incompatible.Keys.ToArray();
                incompatible_values = asset.incompatible.Values.ToArray();
            }

            public void LoadTo(ExampleSavableAsset asset)
            {
                // timesLevelPlayed is replaced by a new list built from the array rather than
                // filled in place.
                asset.timesLevelPlayed = this.timesLevelPlayed.ToList();
                asset.levelScores.SetDictionary(levelScores_keys, levelScores_values);

                // An example of how to work with data, when the serialized data has changed
                for (int i = 0; i < incompatible_keys.Length; i++)
                {
                    var idx = incompatible_keys[i];
                    // Keys with no matching value load as 0; for example keys a, b, c with values
                    // 5, 7 give a=5, b=7, c=0, and values beyond the last key are ignored.
                    var value = (i < incompatible_values.Length) ? incompatible_values[i] : 0;
                    asset.incompatible.Add(idx, value);
                }
            }
        }

        /// <summary>Example <see cref="SerializableDictionary{TKey, TValue}"/>, it should serialze and deserialize properly.</summary>
        [Serializable]
        public class LevelScoresDictionary : SerializableDictionary<string, int>
        {
            public LevelScoresDictionary() : base("Key", "Value", "New Key") { }
        }

        public void Reset()
        {
            timesLevelPlayed = new List<int>();
            levelScores = new LevelScoresDictionary();
            incompatible = new Dictionary<string, int>();
        }

        /// <summary>Creates the <see cref="SerilizationWrapper"/></summary>
        /// <returns>Returns a new <see cref="SerilizationWrapper"/></returns>
        public object GetSerilizableObject()
        {
            return new SerilizationWrapper(this);
        }

        /// <summary>Sets the values found in the <paramref name="data"/></summary>
        /// <param name="data">This should be an instance of <see cref="SerilizationWrapper"/></param>
        public bool SetSerilizableObject(object data)
        {
            // Anything other than a SerilizationWrapper, null included, logs an error naming this
            // asset and returns false with the asset unchanged.
            if (!(data is SerilizationWrapper))
            {
                Debug.LogErrorFormat("Could not load for {0}, the data may be corrupted", name);

                return false;
            }

            var dataWrapper = (SerilizationWrapper)data;
            dataWrapper.LoadTo(this);
            return true;
        }
    }
}
