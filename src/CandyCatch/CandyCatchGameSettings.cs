/*
 * Holds the candy-catch tuning values and the round's coin result. SetData fills these from a
 * string dictionary: numbers are parsed with the invariant culture, so "1.5" reads the same on any
 * device locale, and the reward buckets are read from JSON. The mediator reads the rates, speeds,
 * duration and loss threshold and writes CurrentCoins, which the close command maps to a reward
 * bucket.
 */
using System.Collections.Generic;
using System.Globalization;
using strange.extensions.injector.api;
using strange.extensions.mediation.impl;
using UnityEngine;
using PlayFab.Json;

namespace CandyCatch
{
	public class CandyCatchGameSettings : MonoBehaviour, IMiniGameSettings
	{
		[SerializeField]
		private string m_MiniGameTitle = "CandyCatchGame";
		public string MiniGameTitle
		{
			get
			{
				return m_MiniGameTitle;
			}
			set
			{
				m_MiniGameTitle = value;
			}
		}

		public float GameDuration;
		/// <summary>
		/// Spawns per second for each kind; the mediator turns each into an interval of 1/rate.
		/// </summary>
		public float GoodCandyRate;
		public float BadCandyRate;
		public float ComboCandyRate;
		public float MinCandySpeed;
		public float MaxCandySpeed;
		public float MinCandyRotSpeed;
		public float MaxCandyRotSpeed;
		/// <summary>
		/// Number of clicked bad candies that ends the round early.
		/// </summary>
		public int CandiesToLose;
		public string GameDescription;
		public MiniGameRewardBucket[] MiniGameRewardBuckets;
		/// <summary>
		/// Written by the mediator when a round ends and read by the close command.
		/// </summary>
		public int CurrentCoins;
		public float SplashFadeSpeed;
		public float SplashPreFadeDuration;
		public float SplashPostFadeDuration;

		public void SetData(IInjectionBinder injector, Dictionary<string, string> dataValues)
		{
			// Every key must be present. A missing key throws KeyNotFoundException and a malformed
			// number throws FormatException; the fields assigned before the failure keep their new
			// values and the rest keep their old ones.
			GameDuration = float.Parse(dataValues["GameDuration"], CultureInfo.InvariantCulture);
			GameDescription = dataValues["GameDescription"];
			GoodCandyRate = float.Parse(dataValues["GoodCandyRate"], CultureInfo.InvariantCulture);
			BadCandyRate = float.Parse(dataValues["BadCandyRate"], CultureInfo.InvariantCulture);
			ComboCandyRate = float.Parse(dataValues["ComboCandyRate"], CultureInfo.InvariantCulture);
			MinCandySpeed = float.Parse(dataValues["MinCandySpeed"], CultureInfo.InvariantCulture);
			MaxCandySpeed = float.Parse(dataValues["MaxCandySpeed"], CultureInfo.InvariantCulture);
			MinCandyRotSpeed = float.Parse(dataValues["MinCandyRotSpeed"], CultureInfo.InvariantCulture);
			MaxCandyRotSpeed = float.Parse(dataValues["MaxCandyRotSpeed"], CultureInfo.InvariantCulture);
			CandiesToLose = int.Parse(dataValues["CandiesToLose"], CultureInfo.InvariantCulture);
			MiniGameRewardBuckets = PlayFab.Json.JsonWrapper.DeserializeObject<MiniGameRewardBucket[]>(dataValues["MiniGameRewardBuckets"]);
			SplashFadeSpeed = float.Parse(dataValues["SplashFadeSpeed"], CultureInfo.InvariantCulture);
			SplashPreFadeDuration = float.Parse(dataValues["SplashPreFadeDuration"], CultureInfo.InvariantCulture);
			SplashPostFadeDuration = float.Parse(dataValues["SplashPostFadeDuration"], CultureInfo.InvariantCulture);
		}

	}
}
