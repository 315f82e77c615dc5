using System.Collections;
using UnityEngine;

public class ShimmerEffect : MonoBehaviour {

    [SerializeField]
    private float _shimmerDuration = 3.0f;
    [SerializeField]
    private float _shimmerDelay = 3.0f;

    [SerializeField]
    private Transform _goalTransform;
    [SerializeField]
    private Transform _startTransform;

    private Transform _trans;
    private Coroutine _shimmerLoop;

    /// <summary>
    /// Shared by every instance; a WaitForFixedUpdate holds no per-use state, so one object serves
    /// all.
    /// </summary>
    private static YieldInstruction waitFOrFixedUpdate = new WaitForFixedUpdate();

    public void Start()
    {
        _trans = transform;
    }

    public void OnEnable(){
        //if StartCoroutine is called in any situation where there is already a running isntance of
        //WaitForTime, STOP what you are doing
        if (_shimmerLoop != null) {
            StopCoroutine(_shimmerLoop);
        }

        _trans = transform;
        // A disable stops the loop, so each enable starts a fresh full delay before the next
        // shimmer.
        _shimmerLoop = StartCoroutine(WaitForTime());
    }

    public void OnDisable(){
        if(_shimmerLoop != null){
            StopCoroutine(_shimmerLoop);
            _shimmerLoop = null;
        }
    }

    private IEnumerator WaitForTime(){
        //wait till the next shimmer time has arrived
        while (true) {
            float timePassed = 0.0f;
            while (timePassed < _shimmerDelay) {
                yield return null;
                timePassed += Time.deltaTime;
            }

            // The handle is replaced by the inner Shimmer coroutine, so OnDisable stops that one;
            // the outer loop is left to Unity, which halts a disabled object's coroutines.
            _shimmerLoop = StartCoroutine(Shimmer());
            yield return _shimmerLoop;
        }
    }

    private IEnumerator Shimmer(){
        float distance = Vector3.Distance(_goalTransform.position, _startTransform.position);

        float timePassed = 0.0f;
        while (timePassed < _shimmerDuration) {

            // Progress runs from 0 toward 1 and stops below 1, so the end pose is never drawn; the
            // reset after the loop snaps back to the start instead.
            _trans.position = Vector3.Lerp(_startTransform.position, _goalTransform.position, timePassed/_shimmerDuration);

            //wait for the tick rate
            yield return waitFOrFixedUpdate;
            // Stepped by fixed time to match the FixedUpdate wait, so a 3 second shimmer takes
            // about 150 steps at the default 0.02 fixed step.
            timePassed += Time.fixedDeltaTime;
        }
        //reset shimmer, and send it back to the previous value
        _trans.position = _startTransform.position;
    }
}
