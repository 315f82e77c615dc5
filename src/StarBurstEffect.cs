/*
 * Spins and swells the object, then spins and shrinks it back, every few seconds while it is
 * enabled. WaitForTime starts Burst and Burst starts WaitForTime again, each kept in _burstLoop so
 * OnDisable can stop whichever is running.
 */
using System.Collections;
using UnityEngine;

public class StarBurstEffect : MonoBehaviour {

    [SerializeField]
    private bool _clockWise = true;
    [SerializeField]
    private float _startScale;
    [SerializeField]
    private float _startDelay = 3.0f;
    [SerializeField]
    private float _burstDelay = 9.0f;
    [SerializeField]
    private float _duration = 2.0f;
    [SerializeField]
    private float _turnAmount = 3.0f;//Full Turns

    [SerializeField]
    private float _goalScale = 2.0f;

    private Transform _trans;
    private Coroutine _burstLoop;

    public void Start()
    {
        _trans = transform;
        // Sets the resting scale that each burst returns to.
        _trans.localScale = Vector3.one * _startScale;
    }

    public void OnEnable()
    {
        //if StartCoroutine is called in any situation where there is already a running isntance of
        //the burst loop, STOP what you are doing
        if (_burstLoop != null)
        {
            StopCoroutine(_burstLoop);
        }

        _trans = transform;
        _burstLoop = StartCoroutine(WaitForTime(_startDelay));
    }

    public void OnDisable()
    {
        if (_burstLoop != null)
        {
            StopCoroutine(_burstLoop);
            _burstLoop = null;
        }
    }

    private IEnumerator WaitForTime(float a_time)
    {
        //wait till the next burst time has arrived
        var timePassed = 0.0f;
        while (timePassed < a_time)
        {
            yield return null;
            timePassed += Time.deltaTime;
        }

        _burstLoop = StartCoroutine(Burst());
    }

    private IEnumerator Burst()
    {
        float startRotation = _trans.rotation.eulerAngles.z;
        // Each half takes half of _duration, e.g. 2 s gives 1 s to grow and 1 s to shrink.
        float halfDuration = _duration * 0.5f;
        var timePassed = 0.0f;
        while (timePassed < halfDuration)
        {

            // Each half turns _turnAmount full turns, with the angle decreasing when _clockWise is
            // set; 3 turns is 1080 degrees per half.
            _trans.rotation = Quaternion.Euler(0, 0, startRotation + (!_clockWise ? (_turnAmount * 360) * (timePassed / halfDuration) : -((_turnAmount * 360) * (timePassed / halfDuration))));
            // _goalScale is added to _startScale rather than reached: a start of 1 and a goal of 2
            // peak near 3.
            _trans.localScale = Vector3.one * (_startScale + (_goalScale * (timePassed / halfDuration)));

            //wait for the tick rate
            yield return new WaitForFixedUpdate();
            // Progress moves by fixedDeltaTime per physics tick, so the effect's speed does not
            // depend on frame rate.
            timePassed += Time.fixedDeltaTime;
        }

        // The angle is read again so the second half continues from where the first stopped.
        startRotation = _trans.rotation.eulerAngles.z;
        timePassed = 0.0f;
        while (timePassed < halfDuration)
        {

            _trans.rotation = Quaternion.Euler(0, 0, startRotation + (!_clockWise ? (_turnAmount * 360) * (timePassed / halfDuration) : -((_turnAmount * 360) * (timePassed / halfDuration))));
            _trans.localScale = Vector3.one * (_startScale + (_goalScale * ((halfDuration - timePassed) / halfDuration)));

            //wait for the tick rate
            yield return new WaitForFixedUpdate();
            timePassed += Time.fixedDeltaTime;
        }
        // The loop stops one step short of the start scale, so it is set exactly here; rotation is
        // left where it ended.
        _trans.localScale = Vector3.one * _startScale;

        //delay
        _burstLoop = StartCoroutine(WaitForTime(_burstDelay));
    }
}
