/*
 * On startup it finds a minigame settings component, first on this object and then on its parents.
 * If one is found, it hands the settings and this object to the minigames manager. It then enables
 * the object's Canvas if it has one.
 */
using ValraRia.Utilities;

using UnityEngine;

using strange.extensions.mediation.impl;

public class MiniGameMediator : Mediator
{
	protected IMiniGameSettings minigameSettings;

    [Inject]
	public StartupFinishedSignal StartupFinishedSignal { get; set; }

	[Inject]
	public MiniGamesManager MiniGamesManager { get; set; }

	public override void OnRegister()
	{
		StartupFinishedSignal.AddListener(OnStartupFinished);
		base.OnRegister();
	}

	public override void OnRemove()
	{
		StartupFinishedSignal.RemoveListener(OnStartupFinished);
		base.OnRemove();
	}

	public virtual void OnStartupFinished()
	{
		// The parent lookup runs only when nothing was found on this object itself.
		if (this.GetComponent(ref minigameSettings) == null)
		{
			this.GetComponentInParent(ref minigameSettings);
		}

		if (minigameSettings != null)
		{
            MiniGamesManager.AttachMinigameUI(minigameSettings, gameObject);
        }

        // The Canvas is enabled whether or not settings were found.
        Canvas c = GetComponent<Canvas>();
        if (c)
        {
            c.enabled = true;
        }
    }
}
