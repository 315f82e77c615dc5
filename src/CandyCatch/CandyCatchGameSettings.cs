using System.Collections.Generic;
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
		public float GoodCandyRate;
		public float BadCandyRate;
		public float ComboCandyRate;
		public float MinCandySpeed;
		public float MaxCandySpeed;
		public float MinCandyRotSpeed;
		public float MaxCandyRotSpeed;
		public int CandiesToLose;
		public string GameDescription;
		public MiniGameRewardBucket[] MiniGameRewardBuckets;
		public int CurrentCoins;
		public float SplashFadeSpeed;
		public float SplashPreFadeDuration;
		public float SplashPostFadeDuration;

		public void SetData(IInjectionBinder injector, Dictionary<string, string> dataValues)
		{
			GameDuration = float.Parse(dataValues["GameDuration"]);
			GameDescription = dataValues["GameDescription"];
			GoodCandyRate = float.Parse(dataValues["GoodCandyRate"]);
			BadCandyRate = float.Parse(dataValues["BadCandyRate"]);
			ComboCandyRate = float.Parse(dataValues["ComboCandyRate"]);
			MinCandySpeed = float.Parse(dataValues["MinCandySpeed"]);
			MaxCandySpeed = float.Parse(dataValues["MaxCandySpeed"]);
			MinCandyRotSpeed = float.Parse(dataValues["MinCandyRotSpeed"]);
			MaxCandyRotSpeed = float.Parse(dataValues["MaxCandyRotSpeed"]);
			CandiesToLose = int.Parse(dataValues["CandiesToLose"]);
			MiniGameRewardBuckets = PlayFab.Json.JsonWrapper.DeserializeObject<MiniGameRewardBucket[]>(dataValues["MiniGameRewardBuckets"]);
			SplashFadeSpeed = float.Parse(dataValues["SplashFadeSpeed"]);
			SplashPreFadeDuration = float.Parse(dataValues["SplashPreFadeDuration"]);
			SplashPostFadeDuration = float.Parse(dataValues["SplashPostFadeDuration"]);
		}

	}
}
