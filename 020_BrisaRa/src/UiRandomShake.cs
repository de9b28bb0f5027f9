/*
 * Jitters a transform's local position from Awake onward, every 0.1 seconds. Each step adds a
 * random offset of up to ±_xJiggle on x, and up to ±_yJiggle on y when that is non-zero. Once an
 * axis strays more than _bounds from the starting position, it is pushed back by one full jiggle
 * step.
 */
using UnityEngine;
using DG.Tweening;

public class UiRandomShake : MonoBehaviour
{
    [SerializeField] private float _xJiggle = 2.5f;
    [SerializeField] private float _yJiggle = 0f;
    [Header("How far can I randomly deviate from my initial position")]
    [SerializeField] private float _bounds = 50f;
    [SerializeField] private Transform _rectTransform;
    private bool _2D_Shake = false;
    private Vector3 _initialTransform = Vector3.one;

    void Awake()
    {
        // A non-zero _yJiggle selects the two-axis branch. With zero, y is never changed.
        if (_yJiggle != 0)
        {
            _2D_Shake = true;
        }

        _initialTransform = _rectTransform.transform.localPosition;
        // RandomShakes is looked up by name, so renaming it stops the timer. The first call is
        // immediate, then one follows every 0.1 seconds.
        InvokeRepeating("RandomShakes", 0, 0.1f);
    }

    private void RandomShakes()
    {
        if (_2D_Shake)
        {
            _rectTransform.transform.localPosition += new Vector3(Random.Range(-_xJiggle, _xJiggle), Random.Range(-_yJiggle, _yJiggle), 0);
            // This is a fixed step back, not a clamp. With _xJiggle 2.5 and _bounds 50, a position
            // at +51 moves to +48.5. A position can therefore sit past the bound by up to one
            // jiggle before the next step.
            if (_rectTransform.transform.localPosition.x > _initialTransform.x + _bounds)
            {
                _rectTransform.transform.localPosition += new Vector3(-_xJiggle, 0, 0);
            }
            if (_rectTransform.transform.localPosition.x < _initialTransform.x - _bounds)
            {
                _rectTransform.transform.localPosition += new Vector3(_xJiggle, 0, 0);
            }
            if (_rectTransform.transform.localPosition.y > _initialTransform.y + _bounds)
            {
                _rectTransform.transform.localPosition += new Vector3(0, -_yJiggle, 0);
            }
            if (_rectTransform.transform.localPosition.y < _initialTransform.y - _bounds)
            {
                _rectTransform.transform.localPosition += new Vector3(0, _yJiggle, 0);
            }
        }
        else
        {
            _rectTransform.transform.localPosition += new Vector3(Random.Range(-_xJiggle, _xJiggle), 0, 0);
            if (_rectTransform.transform.localPosition.x > _initialTransform.x + _bounds)
            {
                _rectTransform.transform.localPosition += new Vector3(-_xJiggle, 0, 0);
            }
            if (_rectTransform.transform.localPosition.x < _initialTransform.x - _bounds)
            {
                _rectTransform.transform.localPosition += new Vector3(_xJiggle, 0, 0);
            }
        }
    }
}
