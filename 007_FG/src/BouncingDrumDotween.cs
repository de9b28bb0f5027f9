/*
 * Plays a one-shot bounce by scaling _bounceObject from its Awake scale toward _expandedScale over
 * _duration seconds. X and Z follow one curve and Y another. ActivateDotween restarts from the
 * beginning and stops any run still going, so one coroutine writes the scale at a time.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Serialization;

public class BouncingDrumDotween : MonoBehaviour
{
    [SerializeField]
    private float _duration = 1f;

    [SerializeField]
    private GameObject _bounceObject;
    [SerializeField]
    private Vector3 _expandedScale;
    [SerializeField]
    private AnimationCurve _animCurveY; 
    [FormerlySerializedAs("_animCurveX")]
    [SerializeField]
    private AnimationCurve _animCurveXZ;

    Vector3 _initialScale;

    float _tweenRoutineCounter;
    Coroutine _currentTween;
    void Awake()
    {
        MIVAREX.Utility.GDbg.assert(_bounceObject != null, "[PowerupBalloon] _bounceObject of bounce object is not assigned. Bounce visual will not work correctly.");

        // This captured scale is the lerp base for every bounce, so a curve value of 0 means the
        // original size.
        _initialScale = _bounceObject.transform.localScale;
    }

    public void ActivateDotween()
    {
        // The counter is reset before the restart, so a retrigger mid-bounce begins again at t = 0
        // instead of continuing.
        _tweenRoutineCounter = 0;

        if (_currentTween != null) {
            StopCoroutine(_currentTween);
        }

        _currentTween = StartCoroutine(TweenRoutine());
    }

    IEnumerator TweenRoutine()
    {
        while (_tweenRoutineCounter < _duration)
        {
            _tweenRoutineCounter += Time.deltaTime;
            // The clamp makes the last frame sample the curves at exactly 1: with _duration 1 and
            // a counter of 1.02, t is 1.
            float t = Mathf.Min(_tweenRoutineCounter / _duration, 1f);
            float animCurveXZEval = _animCurveXZ.Evaluate(t);
            float animCurveYEval = _animCurveY.Evaluate(t);

            // Mathf.Lerp clamps its third argument to 0..1, so curve values outside that range
            // hold at the initial or expanded scale.
            float xScale = Mathf.Lerp(_initialScale.x,_expandedScale.x, animCurveXZEval);
            float yScale = Mathf.Lerp(_initialScale.y,_expandedScale.y, animCurveYEval);
            float zScale = Mathf.Lerp(_initialScale.z,_expandedScale.z, animCurveXZEval);
            _bounceObject.transform.localScale = new Vector3(xScale, yScale, zScale);

            yield return null;
        }

        _currentTween = null;
    }
}
