/*
 * A context view holding a serialized, inspector-editable list of StrangePackage entries, which
 * starts out empty rather than null.
 */
using System.Collections.Generic;
using strange.extensions.context.impl;
using UnityEngine;

[System.Obsolete("MainGameContextView and StrangePackage are not needed anymore, Used ChildContex and ContextPlugin instead")]
public class MainGameContextView : ContextView
{
	public List<StrangePackage> Packages = new List<StrangePackage>();
}
