/*
 * Plays a win on up to six UI symbols: slots 0–2 hold reel symbols and slots 3–5 hold payout
 * symbols, and each symbol's scale is recorded first. Reel symbols get punch tweens chained by a
 * growing delay, and payout symbols pulse forever. After the summed delay, FinishEffect shows the
 * chosen particle effect and starts the reel symbols pulsing. Stop restores the recorded scales,
 * hides the effects and ends coroutines, while Kill ends every tween tagged with the shared id.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using ValraRia.Attributes;

[Obsolete]
public class WinAnimation : MonoBehaviour
{
	#region CONSTANTS

	/// <summary>
	/// Every tween here is tagged with this id so that Kill can end them all at once.
	/// </summary>
	private const string WIN_ANIM_ID = "WinAnimation_WinAnimId";
	private const int NUM_OF_TOTAL_SYMBOLS = 6;

	#endregion

	#region INSPECTOR FIELDS

	public AnimationData data;

	[SerializeField] [ReadOnly] private GameObject _smallWinEffect;
	[SerializeField] [ReadOnly] private GameObject _mediumWinEffect;
	[SerializeField] [ReadOnly] private GameObject _bigWinEffect;

	#endregion

	#region PRIVATE VARIABLES
	/// <summary>
	/// Parallel arrays indexed by slot; a null transform marks an unused slot, which Stop skips.
	/// </summary>
	private Vector3[] _originalScales = new Vector3[NUM_OF_TOTAL_SYMBOLS];
	private Transform[] _symbols = new Transform[NUM_OF_TOTAL_SYMBOLS];

	#endregion

	#region UNITY METHODS

	/// <summary>
	/// Each effect is instantiated only once, as a hidden child, and only if its prefab is set;
	/// re-enabling reuses the existing instance.
	/// </summary>
	private void OnEnable()
	{
		if (data.WinSmallParticlesPrefab && !_smallWinEffect)
		{
			_smallWinEffect = (GameObject)Instantiate((UnityEngine.Object)data.WinSmallParticlesPrefab, transform);
			_smallWinEffect.SetActive(false);
		}

		if (data.WinMediumParticlesPrefab && !_mediumWinEffect)
		{
			_mediumWinEffect = (GameObject)Instantiate((UnityEngine.Object)data.WinMediumParticlesPrefab, transform);
			_mediumWinEffect.SetActive(false);
		}

		if (data.WinBigParticlesPrefab && !_bigWinEffect)
		{
			_bigWinEffect = (GameObject)Instantiate((UnityEngine.Object)data.WinBigParticlesPrefab, transform);
			_bigWinEffect.SetActive(false);
		}
	}

	private void Update() { }

	#endregion

	#region PRIVATE METHODS
	public void Stop()
	{
		if (_smallWinEffect) _smallWinEffect.SetActive(false);
		if (_mediumWinEffect) _mediumWinEffect.SetActive(false);
		if (_bigWinEffect) _bigWinEffect.SetActive(false);

		for (int i = 0; i < _symbols.Length; i++)
		{
			if (_symbols[i] != null)
			{
				_symbols[i].localScale = _originalScales[i];
				_symbols[i] = null;
			}
		}

		// Only coroutines are stopped here; running tweens are left for Kill to end.
		StopAllCoroutines();
	}

	public void Kill()
	{
		DOTween.Kill(WIN_ANIM_ID);
	}

	#endregion

	#region PUBLIC METHODS

	public void Play(WinAnimationPayload animationData)
	{
		if (animationData == null)
			return;

		Win(animationData);
	}

	public void PlaySmall(Image symbol1, Image symbol2, Image symbol3, Image payoutSymbol1, Image payoutSymbol2, Image payoutSymbol3, Vector3 creditsLocation)
	{
		Win(symbol1, symbol2, symbol3, payoutSymbol1, payoutSymbol2, payoutSymbol3, creditsLocation, _smallWinEffect);
	}

	public void PlayMedium(Image symbol1, Image symbol2, Image symbol3, Image payoutSymbol1, Image payoutSymbol2, Image payoutSymbol3, Vector3 creditsLocation)
	{
		Win(symbol1, symbol2, symbol3, payoutSymbol1, payoutSymbol2, payoutSymbol3, creditsLocation, _mediumWinEffect);
	}

	public void PlayBig(Image symbol1, Image symbol2, Image symbol3, Image payoutSymbol1, Image payoutSymbol2, Image payoutSymbol3, Vector3 creditsLocation)
	{
		Win(symbol1, symbol2, symbol3, payoutSymbol1, payoutSymbol2, payoutSymbol3, creditsLocation, _bigWinEffect);
	}

	private void Win(WinAnimationPayload animationData)
	{
		// Restoring first means a scale left mid-tween by a previous win is not recorded as the
		// new original.
		Stop();

		// Scaling the reels up then down then back to normal for the symbols in a row (no risk added)
		float delay = 0;
		// Null reel images leave their slot empty and add no delay. Example: three images with
		// SymbolPunchDuration 0.2 punch at 0, 0.2 and 0.4, which leaves delay at 0.6; if the
		// middle image is missing, the punches run at 0 and 0.2 and delay ends at 0.4.
		for (int i = 0; i < animationData.ReelImages.Count; i++)
		{
			Image symbolImg = animationData.ReelImages[i];
			if (symbolImg)
			{
				_originalScales[i] = symbolImg.transform.localScale;
				_symbols[i] = symbolImg.transform;
			}
			else
			{
				_originalScales[i] = Vector3.zero;
				_symbols[i] = null;
			}
			CreateSymbolPunch(_symbols[i], ref delay);
		}

		// Scaling the pay line up and down in a continous loop (only in risk)
		for (int i = 0; i < animationData.PayoutImages.Count; i++)
		{
			Image symbol = animationData.PayoutImages[i];
			// Payout images start at slot 3, after the three reel slots.
			int slot = NUM_OF_TOTAL_SYMBOLS / 2 + i;
			if (symbol)
			{
				_originalScales[slot] = symbol.transform.localScale;
				_symbols[slot] = symbol.transform;

				// Loops is -1 with Yoyo, so the pulse runs until the tween is killed.
				_symbols[slot].transform.DOScale(data.PayoutPulseTo, data.PayoutPulseDuration)
				            .SetEase(data.PayoutPulseEase)
				            .SetLoops(-1, LoopType.Yoyo)
				            .SetId(WIN_ANIM_ID);
			}
			else
			{
				_originalScales[slot] = Vector3.zero;
				_symbols[slot] = null;
			}
		}

		GameObject winEffect = null;
		// Any other mode leaves winEffect null, and FinishEffect then only starts the reel pulses.
		switch (animationData.Mode)
		{
			case WinAnimationMode.Small:
				winEffect = _smallWinEffect;
				break;
			case WinAnimationMode.Medium:
				winEffect = _mediumWinEffect;
				break;
			case WinAnimationMode.Big:
				winEffect = _bigWinEffect;
				break;
			default:
				break;
		}

		StartCoroutine(FinishEffect(winEffect, animationData.WorldPosition, delay));
	}

	/// <summary>
	/// All six images must be non-null, because each transform is read without a check.
	/// </summary>
	private void Win(Image symbol1, Image symbol2, Image symbol3, Image payoutSymbol1, Image payoutSymbol2, Image payoutSymbol3, Vector3 creditsLocation, GameObject winEffect)
	{
		Stop();
		_originalScales[0] = symbol1.transform.localScale;
		_originalScales[1] = symbol2.transform.localScale;
		_originalScales[2] = symbol3.transform.localScale;
		_originalScales[3] = payoutSymbol1.transform.localScale;
		_originalScales[4] = payoutSymbol2.transform.localScale;
		_originalScales[5] = payoutSymbol3.transform.localScale;

		_symbols[0] = symbol1.transform;
		_symbols[1] = symbol2.transform;
		_symbols[2] = symbol3.transform;
		_symbols[3] = payoutSymbol1.transform;
		_symbols[4] = payoutSymbol2.transform;
		_symbols[5] = payoutSymbol3.transform;

		float delay = 0;
		CreateSymbolPunch(symbol1.transform, ref delay);
		CreateSymbolPunch(symbol2.transform, ref delay);
		CreateSymbolPunch(symbol3.transform, ref delay);

		// Pulses slots 3 to 5 forever, like the payout loop in the payload overload.
		for (int i = NUM_OF_TOTAL_SYMBOLS / 2; i < NUM_OF_TOTAL_SYMBOLS; i++)
		{
			_symbols[i].transform.DOScale(data.PayoutPulseTo, data.PayoutPulseDuration)
			            .SetEase(data.PayoutPulseEase)
			            .SetLoops(-1, LoopType.Yoyo)
			            .SetId(WIN_ANIM_ID);
		}

		StartCoroutine(FinishEffect(winEffect, creditsLocation, delay));
	}

	/// <summary>
	/// Runs once all punches have had time to finish, then places the effect at pos.
	/// </summary>
	private IEnumerator FinishEffect(GameObject obj, Vector3 pos, float delay)
	{
		yield return new WaitForSeconds(delay);

		if (obj)
		{
			obj.SetActive(true);
			obj.transform.position = pos;
		}

		for (int i = 0; i < NUM_OF_TOTAL_SYMBOLS / 2; i++)
		{
			if (!_symbols[i])
				continue;
			// Yoyos between the scale at tween start and the recorded original, looping until
			// killed; empty slots are skipped.
			_symbols[i].transform.DOScale(_originalScales[i], data.SymbolPulseDuration)
			            .SetEase(data.SymbolPulseEase)
			            .SetLoops(-1, LoopType.Yoyo)
			            .SetId(WIN_ANIM_ID);
		}
	}

	/// <summary>
	/// The punch starts after delay, and delay then grows by its duration so the next punch begins
	/// when this one ends; a null symbol adds nothing.
	/// </summary>
	private void CreateSymbolPunch(Transform symbol, ref float delay)
	{
		if (!symbol)
			return;

		symbol.transform.DOScale(data.SymbolPunchTo, data.SymbolPunchDuration)
		      .SetEase(data.SymbolPunchCurve)
		      .SetId(WIN_ANIM_ID)
		      .SetDelay(delay);
		delay += data.SymbolPunchDuration;
	}

	#endregion
}
