/*
 * Holds the minigame's tuning and live state, along with the JSON-backed types that configure it.
 * Each difficulty value is a start and end pair, and LerpOverDuration picks a point between them
 * from where GameCurrentDuration sits between GameMaxDuration and zero. SetData overwrites the
 * defaults from a string dictionary, using the implicit string conversions to deserialize each
 * pair as JSON. The mediators read these values, and the timer mediator writes GameCurrentDuration
 * every frame.
 */
namespace NinjaGame.model
{
    using strange.extensions.injector.api;
    using System.Collections.Generic;
    using UnityEngine;
    using PlayFab.Json;

    [System.Serializable]
    public class ModelNinjaSlashableData
    {
        [Tooltip("The path to the image to load when  spawning a slashable object")]
        public string ImagePath = string.Empty;
        [Tooltip("The path to the audio that will play when the slashable object is hit by a slasher")]
        public string AudioWhenHitPath = string.Empty;
        [Tooltip("How many points are added/deducted when a the slashable object is hit by a slasher")]
        public int pointValue = 10;

        /// <summary>
        /// Lets a JSON string be assigned directly where a ModelNinjaSlashableData is expected,
        /// deserializing it with PlayFab's JsonWrapper.
        /// </summary>
        public static implicit operator ModelNinjaSlashableData(string serializedData)
        {
            return JsonWrapper.DeserializeObject<ModelNinjaSlashableData>(serializedData);
        }
    }

    //Data is changed for the duration of the minigame. the start and end values are the bounds to lerp over that duration
    [System.Serializable]
    public class ModelNinjaValueTransition
    {
        /// <summary>
        /// This value is used when GameCurrentDuration equals GameMaxDuration.
        /// </summary>
        public float start;
        /// <summary>
        /// This value is used when GameCurrentDuration reaches zero.
        /// </summary>
        public float end;

        public ModelNinjaValueTransition()
        {
        }

        public ModelNinjaValueTransition(float start, float end)
        {
            this.start = start;
            this.end = end;
        }

        /// <summary>
        /// Lets SetData assign a raw string to a transition field; the string must be JSON with
        /// start and end members, for example {"start":2.5,"end":1.5}.
        /// </summary>
        public static implicit operator ModelNinjaValueTransition(string serializedData)
        {
            return JsonWrapper.DeserializeObject<ModelNinjaValueTransition>(serializedData);
        }
    }

    /// <summary>
    /// Model of data for the NinjaGame
    /// </summary>
    /// ////////////////houses data for how hard the minigame is
    public class ModelNinjaGameSettings : MonoBehaviour, IMiniGameSettings
    {
        /// <summary>
        /// LerpOverDuration treats a value equal to GameMaxDuration as the start of the game and
        /// zero as its end.
        /// </summary>
        [Tooltip("how long the game has been playing")]
        public float GameCurrentDuration;
        /// <summary>
        /// The splash screen mediator reads this both to show the final score and to build the
        /// rewards table.
        /// </summary>
        [Tooltip("How many coins the player has earned")]
        public int Points;
        [Tooltip("How many fruits the player has cut")]
        public int FruitsSlashed;
        [Header("Game Setup")]
        [Tooltip("filepath to the music clip to play as the minigame's music")]
        public string MusicPath;

        [Tooltip("Mini Game Reward Buckets")]
        public MiniGameRewardBucket[] MiniGameRewardBuckets;

        [SerializeField]
        private string m_MiniGameTitle = "SlasherGame";

        /// <summary>
        /// This is also the bound LerpOverDuration interpolates from, and the value the timer is
        /// reset to.
        /// </summary>
        [Tooltip("The maximum duration the Game will play")]
        public float GameMaxDuration = 30;

        [Header("Combo Settings")]
        [Tooltip("grace period since the last fruit sliced to build the combo")]
        public ModelNinjaValueTransition ComboWindow = new ModelNinjaValueTransition(.1f, 0.1f);

        /// <summary>
        /// With GameMaxDuration 30, LerpOverDuration maps GameCurrentDuration values of 30, 15 and
        /// 0 to ScreenTime values of 2.5, 2.0 and 1.5. InverseLerp clamps values outside 0 to 30,
        /// so the result never leaves the start-end range.
        /// </summary>
        [Header("Fruit Motion Settings")]
        [Tooltip("How long a fruit falling from the top of the screen will stay on a screen")]
        public ModelNinjaValueTransition ScreenTime = new ModelNinjaValueTransition(2.5f, 1.5f);
        [Tooltip("Maximum height thrown fruit can rise in the air (in percentage of screen height)")]
        public ModelNinjaValueTransition MaxHeight = new ModelNinjaValueTransition(0.85f, 0.5f);
        [Tooltip("Minimum height thrown fruit can rise in the air (in percentage of screen height)")]
        public ModelNinjaValueTransition MinHeight = new ModelNinjaValueTransition(0.85f, 0.35f);

        [Header("Spawn Settings")]
        [Tooltip("How often a new cluster will spawn")]
        public ModelNinjaValueTransition ClusterFrequency = new ModelNinjaValueTransition(4, 1f);
        [Tooltip("probability that the fruit will spawn from the top of the screen")]
        public ModelNinjaValueTransition ChanceToSpawnOnTop = new ModelNinjaValueTransition(0, 0.75f);
        /// <summary>
        /// ObjectsPerCluster and MaxBombsPerCluster are counts stored as floats, so
        /// LerpOverDuration returns fractions between them; for example, halfway through 2 to 7 it
        /// returns 4.5.
        /// </summary>
        [Tooltip("number of objects that will spawn per cluster")]
        public ModelNinjaValueTransition ObjectsPerCluster = new ModelNinjaValueTransition(2, 7);
        [Tooltip("probability that a Bomb will spawn")]
        public ModelNinjaValueTransition BombChance = new ModelNinjaValueTransition(0, 0.75f);
        [Tooltip("maximum number of bombs allowed to spawn per cluster")]
        public ModelNinjaValueTransition MaxBombsPerCluster = new ModelNinjaValueTransition(0, 3);
        [Tooltip("in screen width percentage, the area in which all the objects in a cluster will spawn")]
        public ModelNinjaValueTransition ClusterSpread = new ModelNinjaValueTransition(0.15f, 0.8f);
        [Tooltip("delay between each object thats spawned in a cluster")]
        public ModelNinjaValueTransition SpawnDelayInCluser = new ModelNinjaValueTransition(0.15f, 0f);

        [Header("Image Paths")]
        
        public ModelNinjaSlashableData[] FruitsData = new ModelNinjaSlashableData[0];

        public ModelNinjaSlashableData[] BombsData = new ModelNinjaSlashableData[0];

        public string MiniGameTitle
        {
            get
            {
                return this.m_MiniGameTitle;
            }

            set
            {
                this.m_MiniGameTitle = value;
            }
        }

        /// <summary>
        /// Applies overrides in place, and any optional key that is absent leaves its field
        /// unchanged. MiniGameTitle, Points and the reward buckets are never set here.
        /// </summary>
        public void SetData(IInjectionBinder injector, Dictionary<string, string> dataValues)
        {
            var data = string.Empty;
            if (dataValues.TryGetValue("GameMaxDuration", out data))
            {
                // If parsing fails, float.TryParse writes zero into GameMaxDuration rather than
                // leaving the default of 30. InvariantCulture makes a period the decimal separator
                // whatever the device locale.
                float.TryParse(data, System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out this.GameMaxDuration);
            }

            if (dataValues.TryGetValue("ComboWindow", out data))
            {
                // ModelNinjaValueTransition's implicit operator deserializes the string during
                // this assignment.
                this.ComboWindow = data;
            }

            if (dataValues.TryGetValue("ScreenTime", out data))
            {
                this.ScreenTime = data;
            }

            if (dataValues.TryGetValue("MaxHeight", out data))
            {
                this.MaxHeight = data;
            }

            if (dataValues.TryGetValue("MinHeight", out data))
            {
                this.MinHeight = data;
            }

            if (dataValues.TryGetValue("ClusterFrequency", out data))
            {
                this.ClusterFrequency = data;
            }

            if (dataValues.TryGetValue("ChanceToSpawnOnTop", out data))
            {
                this.ChanceToSpawnOnTop = data;
            }

            if (dataValues.TryGetValue("ObjectsPerCluster", out data))
            {
                this.ObjectsPerCluster = data;
            }

            if (dataValues.TryGetValue("BombChance", out data))
            {
                this.BombChance = data;
            }

            if (dataValues.TryGetValue("MaxBombsPerCluster", out data))
            {
                this.MaxBombsPerCluster = data;
            }

            if (dataValues.TryGetValue("ClusterSpread", out data))
            {
                this.ClusterSpread = data;
            }

            if (dataValues.TryGetValue("SpawnDelayInCluser", out data))
            {
                this.SpawnDelayInCluser = data;
            }

            // Unlike the optional keys above, FruitsData and BombsData are read by indexer, so a
            // dictionary missing either key throws KeyNotFoundException. Each value must be a JSON
            // array of slashable entries.
            this.FruitsData = JsonWrapper.DeserializeObject<ModelNinjaSlashableData[]>(dataValues["FruitsData"]);

            this.BombsData = JsonWrapper.DeserializeObject<ModelNinjaSlashableData[]>(dataValues["BombsData"]);

            if (dataValues.TryGetValue("MusicPath", out data))
            {
                this.MusicPath = data;
            }
        }

        // returns the value of the passed transition lerped over the progress of the current game
        public float LerpOverDuration(ModelNinjaValueTransition transition)
        {
            //lerp percentage in which the lerp should take place depending on the amount of time the current game is set to
            float LerpPercentage = Mathf.InverseLerp(this.GameMaxDuration, 0, this.GameCurrentDuration);
            //returns the lerped value of the passed struct
            return Mathf.Lerp(transition.start, transition.end, LerpPercentage);
        }
    }
}
