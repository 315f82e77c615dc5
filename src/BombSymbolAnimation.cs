/*
 * Animates a bomb blast on slot symbols: symbols to blow spin and shrink to zero, the other
 * symbols then move to their new positions, and a coroutine fires the screen shake once both
 * phases have had time to end. Every tween goes into a list, so Stop can jump them to their end
 * state and cancel the pending shake.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class BombSymbolAnimation : MonoBehaviour
{
    public AnimationData data;

    public ScreenShakeAnimation ShakeAnimation;

    private List<Tween> _tweens = new List<Tween>();

    public void PlayBomb(List<Transform> symbolsToBlow, List<Transform> symbolsToMove, List<Vector3> symbolsNewLocation)
    {
        Stop();

        // Moved symbols and their targets are paired by index, so the two lists must be the same
        // length; on a mismatch nothing plays.
        if (symbolsToMove.Count != symbolsNewLocation.Count)
        {
            Debug.LogError("Item count does not match for symbolsToMove and symbolsNewLocation!");
            return;
        }

        for (int i = 0; i < symbolsToBlow.Count; i++)
        {
            _tweens.Add(symbolsToBlow[i].transform.DORotate(new Vector3(0, 0, data.BombRotateItemAmount), data.BombRotateItemDuration, RotateMode.FastBeyond360).SetEase(data.BombRotateItemEase));
            _tweens.Add(symbolsToBlow[i].transform.DOScale(0, data.BombScaleItemDuration).SetEase(data.BombScaleItemEase));
        }

        for (int i = 0; i < symbolsToMove.Count; i++)
        {
            _tweens.Add(symbolsToMove[i].transform.DOMove(symbolsNewLocation[i], data.BombMoveItemsDuration)
                                                  .SetDelay(data.BombScaleItemDuration).SetEase(data.BombMoveItemsEase));

        }

        StartCoroutine(ShakeScreen());
    }

    public void Stop()
    {
        for (int i = 0; i < _tweens.Count; i++)
        {
            if(_tweens[i] != null && _tweens[i].IsPlaying())
            {
                _tweens[i].Complete();
            }
        }

        _tweens.Clear();

        StopAllCoroutines();
    }

    private IEnumerator ShakeScreen()
    {
        // With a scale duration of 0.3 s and a move duration of 0.5 s, the shake starts 0.8 s
        // after PlayBomb.
        yield return new WaitForSeconds(data.BombScaleItemDuration + data.BombMoveItemsDuration);

        ShakeAnimation.Play();
    }
}
