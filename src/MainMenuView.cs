/*
 * Holds the main menu's profile, account and call-to-action buttons and its dependency asset.
 */
using UnityEngine;
using UnityEngine.UI;
using Zalvelix.Extensions.Services.Unity;

public class MainMenuView : WindowView
{    
	
	public Button ProfileButton;
	public Button GCNAccountButton;
	public DependencyFeatureData Dependency;
	public Button LargeCallToButton;
}
