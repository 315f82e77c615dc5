/*
 * Moves the object through the data's local positions in turn, without end. Each move's completion
 * callback starts the next one, and Stop kills the tween without completing it, so no callback
 * fires and the chain ends there.
 */
using UnityEngine;
using DG.Tweening;

public class AlienIdleAnimation : AnimationBase
{
    private Vector3 _originalLoc;

    private int _moveIndex;

    private void Start()
    {
        _originalLoc = transform.localPosition;
    }

    public override void Play()
    {
        Stop();

        _moveIndex = -1;

        UpdateMovement();
    }

    private void UpdateMovement()
    {
        // Play sets the index to -1, so the first move uses index 0; with three positions the
        // order is 0, 1, 2, 0. The array must not be empty, since a length of 0 would divide by
        // zero here.
        _moveIndex = (_moveIndex + 1) % data.AlienIdlePositions.Length;

        transform.DOLocalMove(data.AlienIdlePositions[_moveIndex], data.AlienIdleMoveDuration)
                 .SetEase(data.AliendIdleMoveEase)
                 .OnComplete(UpdateMovement);
    }

    public override void Stop()
    {
        transform.DOKill(false);
        transform.localPosition = _originalLoc;
    }
}
