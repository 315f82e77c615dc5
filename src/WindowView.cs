/*
 * Window view that holds OnShow and OnHide requests until OnReady resolves its promise, then
 * forwards them to the WindowMediator on the same object. It also registers itself with
 * GameSettings on load and unregisters on destroy.
 */
using strange.extensions.mediation.impl;
using UnityEngine;
using RSG;
using strange.extensions.context.api;

public class WindowView : View
{
	public GameObject InnerContent;

	readonly Promise _dataReady = new Promise();

	public bool IsShowing
	{
		get
		{
			// When InnerContent is set, only that child's own active flag counts.
			return (InnerContent ? InnerContent.activeSelf : gameObject.activeSelf);
		}
	}

	// ReSharper disable once UnusedAutoPropertyAccessor.Local
	[Inject]
	public GameSettings GameSettings { get; set; }

	public void OnShow()
	{
		ScheduleMediatorEvent("OnShow");
	}

	public void OnHide()
	{
		ScheduleMediatorEvent("OnHide");
	}

	public void OnReady()
	{
		_dataReady.Resolve();
	}

	private void ScheduleMediatorEvent(string eventType)
	{
		// Before OnReady the callbacks wait on the promise and run in the order they were
		// scheduled; after it they run at once. Mediator exceptions are logged against this
		// object.
		_dataReady.Then(() =>
		{
			var mediator = gameObject.GetComponent(typeof (WindowMediator)) as WindowMediator;

			if (mediator == null)
			{
				return PromiseHelper.Resolved;
			}

			switch (eventType)
			{
				case "OnShow":
					mediator.OnShow();
					break;

				case "OnHide":
					mediator.OnHide();
					break;
			}

			return PromiseHelper.Resolved;
		})
		.Catch(
			(exception) =>
			{
				Debug.LogException(exception, gameObject);
			})
		.Done();
	}

	public override void Loaded()
	{
		base.Loaded();

		// Without injection GameSettings is null, and the window is neither added nor removed.
		if (GameSettings == null)
		{
			return;
		}

		GameSettings.AddWindow(this);
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();

		if (GameSettings == null)
		{
			return;
		}

		GameSettings.RemoveWindow(this);
	}
}
