/*
 * Raises OnInterval again and again while enabled; the coroutine kept in handle lets OnDisable
 * stop the loop and OnEnable start it again.
 */
using System.Collections;
using UnityEngine;
using ValraRia.Events;
using ValraRia.Models;
using ValraRia.Utilities;

public class InvokeRepeatingScript : MonoBehaviour
{
	public TimeScale timeScale;

	public float interval = 1f;
	public ActionEvent OnInterval;

	private Coroutine handle;

	private void OnEnable()
	{
		this.RestartCoroutine(IntervalRoutine(), ref handle);
	}

	private void OnDisable()
	{
		this.TryStopCoroutine(ref handle);
	}

	private IEnumerator IntervalRoutine()
	{
		while (true)
		{
			// The timer resets each cycle, so any overshoot past interval is dropped rather than
			// carried into the next cycle.
			float timer = 0;
			while (timer < interval)
			{
				timer += timeScale.Amount();
				yield return null;
			}

			OnInterval.Invoke();
			yield return null;
		}
	}
}
