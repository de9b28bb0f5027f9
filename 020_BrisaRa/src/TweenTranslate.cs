/*
 * Moves an object between two transforms in a coroutine, with an optional delay, an AnimationCurve
 * shaping the motion and a second curve driving alpha on a CanvasGroup and/or Graphic.
 * StartTranslate builds start and end points from the source and target positions plus offsets,
 * swapped when reversed, then either applies the end state at once or runs Translate. Finishing
 * and stopping both go through CompleteTween, which sets the final fade and position and may
 * deactivate the object. OnEnable stops any running move and can start one automatically.
 */
using System.Collections;
using UnityEngine;
using Rennelor.Tools.Utils;

public class TweenTranslate : MonoBehaviour
{
    [Header("Translate")]
    [SerializeField] private GameObject _object;
    [SerializeField] private Transform _source;
    [SerializeField] private Transform _target;
    [SerializeField] private Vector3 _startOffset;
    [SerializeField] private Vector3 _endOffset;
    [SerializeField] private AnimationCurve _translateCurve;

    [Header("Fade")]
    [SerializeField] private CanvasGroup _canvasGroup;
    [SerializeField] private UnityEngine.UI.Graphic _fadeGraphic;
    [SerializeField] private AnimationCurve _fadeCurve;

    // Initial Variables
    [SerializeField] private float _delay = 0.0f;
    [SerializeField] private float _duration = 1.0f;
    [SerializeField] private bool _translateOnEnable = false;
    [SerializeField] private bool _disableOnEnd = false;
    [SerializeField] private bool _reverse = false;

    public bool IsTweening { get; private set; } // Tween Status

    private Coroutine _tweenRoutine = null;

    private Vector3 _originalPosition;
    private Vector3 _targetPosition;

    /// <summary>
    /// One cached yield instruction is reused on every loop step rather than creating a new one
    /// each frame.
    /// </summary>
    private WaitForEndOfFrame _wait = CoroutineUtils.WaitForEndOfFrame;

    private void OnEnable()
    {
        if (_object == null || _target == null || _translateCurve == null)
        {
            gameObject.SetActive(false);
            MIVAREX.Utility.GDbg.DebugLogWarning("[TweenTranslate] " + gameObject.name + " not setup correctly for translating, disabling object");
        }
        StopTranslate();
        if (_translateOnEnable)
        {
            StartTranslate(_reverse);
        }
    }

    private void OnDisable()
    {
        // Unity stops coroutines on disable, so the handle no longer refers to a running routine.
        _tweenRoutine = null;
        IsTweening = false;
    }

    private IEnumerator Translate(Vector3 from, Vector3 to, float duration, float delay, System.Action onComplete)
    {
        IsTweening = true;
        // Elapsed time starts negative to wait out the delay: with delay 0.5 and duration 1,
        // nothing moves for 0.5 s, then t runs from 0 to 1 over 1 s.
        float elapsedTime = -delay;
        while (elapsedTime < duration) 
        {
            elapsedTime += Time.deltaTime;
			if (elapsedTime >= 0)
			{
				float t = elapsedTime / duration;
				_object.transform.position = Vector3.Lerp(from, to, _translateCurve.Evaluate(t));
				SetFade(t);
			}
            yield return _wait;
        }
        // On the last frame t can pass 1, so CompleteTween sets the exact end fade and position
        // before the handle is cleared and the callback runs.
        CompleteTween();
        _tweenRoutine = null;
        onComplete?.Invoke();
    }

    private void SetFade(float t)
    {
        if (_fadeCurve != null)
        {
            if (_canvasGroup != null)
            {
                _canvasGroup.alpha = _fadeCurve.Evaluate(t);
            }
            if (_fadeGraphic != null)
            {
                _fadeGraphic.SetAlpha(_fadeCurve.Evaluate(t));
            }
        }
    }

    private void CompleteTween()
    {
        SetFade(1f);
        _object.transform.position = _targetPosition; // Ensures that target position is achieved by the end of the translation
        IsTweening = false;

        if (_disableOnEnd)
        {
            gameObject.SetActive(false);
        }
    }

    public void StartTranslate(bool reverse = false, System.Action onComplete = null)
    {
        if(reverse)
        {
            _originalPosition = _target.position + _endOffset;
            _targetPosition = _source.position + _startOffset;
        }
        else
        {
            _originalPosition = _source.position + _startOffset;
            _targetPosition = _target.position + _endOffset;
        }
        // Zero or negative duration applies the end state at once; the onComplete callback is only
        // handed to the coroutine path.
        if (_duration <= 0f)
        {
            CompleteTween();
        }
        else
        {
            // Positions were already replaced above, so stopping a running move snaps the object
            // to the new end point before the new coroutine starts at the new origin.
            StopTranslate();
            _tweenRoutine = StartCoroutine(Translate(_originalPosition, _targetPosition, _duration, _delay, onComplete));
        }
    }

    public void StopTranslate()
    {
        if (_tweenRoutine != null)
        {
            StopCoroutine(_tweenRoutine);
            _tweenRoutine = null;
			CompleteTween();
        }
    }
}
