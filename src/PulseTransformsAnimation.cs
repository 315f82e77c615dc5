/*
 * Pulses a set of transforms, either a passed list or this object alone, scaling each between its
 * own scale and that scale times the pulse amount in endless back-and-forth loops. Transforms and
 * their original scales sit in two lists paired by index; Stop kills every loop, restores each
 * scale and clears both lists, so each new play first hands back the previous set.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class PulseTransformsAnimation : MonoBehaviour
{
    public AnimationData data;

    private List<Vector3> _originalScales = new List<Vector3>();

    private List<Transform> _transforms = new List<Transform>();

    public void PlayList(List<Transform> transforms)
    {
        Stop();

        for (int i = 0; i < transforms.Count; i++)
        {
            _transforms.Add(transforms[i]);
            _originalScales.Add(transforms[i].transform.localScale);
        }

        Play();
    }

    public void PlaySelf()
    {
        Stop();

        _transforms.Add(transform);
        _originalScales.Add(transform.localScale);

        Play();
    }

    private void Play()
    {
        for (int i = 0; i < _transforms.Count; i++)
        {
            _transforms[i].transform.DOScale(_originalScales[i] * data.TransformPulseAmount, data.TransformPulseDuration)
                                     .SetEase(data.PulseEase).SetLoops(-1, LoopType.Yoyo);
        }
    }

    public void Stop()
    {
        for (int i = 0; i < _transforms.Count; i++)
        {
            _transforms[i].transform.DOKill(false);

            _transforms[i].transform.localScale = _originalScales[i];
        }

        _transforms.Clear();
        _originalScales.Clear();
    }
}
