using System.Collections.Generic;
using strange.extensions.context.impl;

/// <summary>
/// Meant to keep track of any settings that might be needed
/// </summary>
[System.Serializable]
public class GameSettings {

	// Indicator that local debug is enabled.
	public bool DebugLocal;

	// Indicator that 3rd party debug is enabled.
	public bool Log3rdParty;

	// Indicator that PlayFab SDK functions are enabled.
	public bool PlayFabEnabled;

	// List to store Window Views from the inspector.
	public List<WindowView> Windows;

	public List<WindowView> MiniGameWindows;

	/// <summary>
	/// Adds a window view to the window list
	/// </summary>
	/// <param name="window">Window.</param>
	public void AddWindow( WindowView window ) {
		if ( window == null ) {
			return;
		}

		if ( Windows == null ) {
			Windows = new List<WindowView>();
		}

		if ( !Windows.Contains( window ) ) {
			Windows.Add( window );
		}

		//Clean up list
		Windows.RemoveAll(w => w == null);
	}

	/// <summary>
	/// Removes a window from the window list
	/// </summary>
	/// <param name="window">Window.</param>
	public void RemoveWindow( WindowView window ) {
		if ( window != null ) {
			if ( Windows == null ) {
				Windows = new List<WindowView>();
			}

			if ( Windows.Contains( window ) ) {
				Windows.Remove( window );
			}
		}

		//Clean up list
		Windows.RemoveAll(w => w == null);
	}
}
