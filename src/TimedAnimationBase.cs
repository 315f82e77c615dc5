/*
 * Base for animations replayed on a timer: Play starts a loop that waits GetTimeBetweenPlays()
 * seconds, then calls PlayAnimation, and repeats until Stop is called.
 */
using System.Collections;
using UnityEngine;
using ValraRia.Utilities;

public abstract class TimedAnimationBase : AnimationBase
{
	private Coroutine handle;

	protected abstract void PlayAnimation();
	protected abstract void StopAnimation();
	/// <summary>
	/// Gets the time between animations
	/// </summary>
	/// <returns>Time between animation in seconds</returns>
	protected abstract float GetTimeBetweenPlays();

	public override void Play()
	{
		// Calls Stop first so only one timer coroutine runs at a time.
		Stop();
		this.StartCoroutine(AnimationTimer(), ref handle);
	}

	public override void Stop()
	{
		this.TryStopCoroutine(ref handle);
		StopAnimation();
	}

	private IEnumerator AnimationTimer()
	{
		while (true)
		{
			// The wait comes before the first play, and the interval is read again on every cycle.
			yield return new WaitForSeconds(GetTimeBetweenPlays());
			PlayAnimation();
		}
	}
}
