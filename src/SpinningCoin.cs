/*
 * Plays the "Spin" and then the "Sheen" animator trigger on a repeating timer while the object is
 * enabled. WaitForTime and Spin start each other in turn, each storing the new coroutine in
 * _spinLoop so OnDisable can stop whichever one is running.
 */
using System.Collections;
using UnityEngine;

public class SpinningCoin : MonoBehaviour
{
    [SerializeField]
    private bool _clockWise = true;
    [SerializeField]
    private float _startDelay = 1.0f;
    [SerializeField]
    private float _loopDelay = 4.0f;
    [SerializeField]
    private float _spinDuration = 2.0f;
    [SerializeField]
    private float _sheenDuration = 2.0f;
    [SerializeField]
    private float _timeBetweenSpinSheen = 0.5f;

    private Animator _animator;
    private Coroutine _spinLoop;

    public void Awake()
    {
        _animator = gameObject.GetComponent<Animator>();
    }

    public void OnEnable()
    {
        if (_spinLoop != null)
        {
            StopCoroutine(_spinLoop);
        }

        _spinLoop = StartCoroutine(WaitForTime(_startDelay));
    }

    public void OnDisable()
    {
        if (_spinLoop != null)
        {
            StopCoroutine(_spinLoop);
            _spinLoop = null;
        }
    }

    private IEnumerator WaitForTime(float a_time)
    {
        float timePassed = 0.0f;
        while (timePassed < a_time)
        {
            yield return null;
            // Time is added after each frame, so the wait ends on the first frame whose running
            // total reaches a_time.
            timePassed += Time.deltaTime;
        }

        _spinLoop = StartCoroutine(Spin());
    }

    private IEnumerator Spin()
    {
        _animator.SetTrigger("Spin");
        {
            float timePassed = 0.0f;
            while (timePassed < _spinDuration)
            {
                yield return null;
                timePassed += Time.deltaTime;
            }
        }
        // Each trigger is reset after its duration, so one that was never consumed does not start
        // the animation later.
        _animator.ResetTrigger("Spin");

        {
            float timePassed = 0.0f;
            while (timePassed < _timeBetweenSpinSheen)
            {
                yield return null;
                timePassed += Time.deltaTime;
            }
        }

        _animator.SetTrigger("Sheen");
        {
            float timePassed = 0.0f;
            while (timePassed < _sheenDuration)
            {
                yield return null;
                timePassed += Time.deltaTime;
            }
        }
        _animator.ResetTrigger("Sheen");

        // With the defaults, one cycle from spin start to the next spin takes 2 + 0.5 + 2 + 4 =
        // 8.5 s, after the first 1 s start delay.
        _spinLoop = StartCoroutine(WaitForTime(_loopDelay));
    }
}
