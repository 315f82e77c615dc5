/*
 * Moves this view's slider when a progress update names its window, listening only between
 * register and remove so a removed view stops receiving updates.
 */
using strange.extensions.mediation.impl;

public class ProgressWindowMediator : EventMediator {

	[Inject]
	public ProgressWindowView View { get; set; }

	[Inject]
	public ProgressDialogUpdateSignal ProgressUpdate { get; set; }

	public override void OnRegister() {
		this.ProgressUpdate.AddListener( UpdateProgressBar );

		base.OnRegister();
	}

	public override void OnRemove() {
		this.ProgressUpdate.RemoveListener( UpdateProgressBar );
		base.OnRemove();
	}

	private void UpdateProgressBar( string windowName, float progress ) {
		// Matches by GameObject name: an update ("Loading", 0.5f) sets the slider to 0.5 only on
		// the view named Loading.
		if ( this.View.gameObject.name == windowName ) {
			this.View.ProgressSlider.value = progress;
		}
	}
}
