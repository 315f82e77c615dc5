/*
 * Maps sprites to string keys built from a group directory plus an item ID. SetDatabase fills the
 * lookup from ResourceList, and FindAsset answers through a callback. Lookups only see entries
 * that a SetDatabase call has added.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

[CreateAssetMenu (fileName = "SlotGameResources", menuName = "SlotGameResources", order = 4)]
public class SlotGameResources : ScriptableObject
{
    public string DebugName = "BAD";

	public List<GameResourceGroup> ResourceList = new List<GameResourceGroup>();

    Dictionary<string, Sprite> ResourceDatabase = new System.Collections.Generic.Dictionary<string, Sprite>();


	public void SetDatabase()
	{
        for(int i=0; i< ResourceList.Count; i++)
        {
            for (int j = 0; j < ResourceList[i].Images.Length; j++)
            {
                GameResourceGroup resourceGroup = ResourceList[i];
                GameResource item = resourceGroup.Images[j];
                
                // No separator is inserted, so directory "UI/" and ID "Spin" give the key
                // "UI/Spin". A later item with the same key overwrites the earlier sprite.
                string path = resourceGroup.Directory + item.ItemID;

                ResourceDatabase[path] = item.Image;
            }
         }
    }

	/// <summary>
	/// The callback runs synchronously and receives null when the key is absent.
	/// </summary>
	public void FindAsset(string directory, string itemID, UnityEngine.Events.UnityAction<Sprite> callback)
    {
        string key = directory + itemID;
        if (ResourceDatabase.ContainsKey(key))
        {
            Sprite foundSprite = ResourceDatabase[key];
            callback(foundSprite);
        }
        else
        {
            callback(null);
        }
    }

    [System.Serializable]
	public class GameResourceGroup
	{
		public string Directory;
		public GameResource[] Images;
	}

	[System.Serializable]
	public class GameResource
    {
        public string ItemID;
        public Sprite Image;
    }
	
}
