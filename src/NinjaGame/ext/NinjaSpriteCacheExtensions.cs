/*
 * Keeps a static path-to-sprite cache filled from Resources. CacheResources must run before
 * GetSprite, which returns null for any path never cached or whose sprite failed to load.
 * CleanResources empties the cache.
 */
using System.Collections.Generic;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace NinjaGame.ext
{
	using Object = UnityEngine.Object;

	public static class NinjaSpriteCacheExtensions
	{
		static Dictionary<string, Sprite> ImageCache = new Dictionary<string, Sprite>();

		public static void CacheResources(string[] paths)
		{
			for (int i = 0; i < paths.Length; i++)
			{
				if (ImageCache.ContainsKey(paths[i]))
					continue;
				var Load = Resources.Load<Sprite>(paths[i]);
				if (Load != null)
					ImageCache.Add(paths[i], Load);
			}
		}
		public static void CleanResources()
		{
			ImageCache.Clear();
			Resources.UnloadUnusedAssets();
		}
		public static Sprite GetSprite(this Mediator med, string path)
		{
			Sprite result = null;
			ImageCache.TryGetValue(path, out result);
			return result;
		}
	}
}
