/*
 * Exposes a serializable string-to-Button dictionary so scene-loading buttons can be assigned by
 * key in the inspector.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using strange.extensions.mediation.impl;
using ValraRia.Collections;

public class LevelGateView : View
{
	[Serializable]
	public class SlotLoaderButtons : SerializableObjectDictionary<string, Button> {

		public SlotLoaderButtons() : base("Key", "Value", "New Key") {}

	}

	public SlotLoaderButtons SceneLoaders;
}
