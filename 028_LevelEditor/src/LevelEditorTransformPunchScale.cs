/*
 * Plays a short scale punch on this transform when asked, always starting from the scale captured
 * in Awake.
 */
using DG.Tweening;
using UnityEngine;

public class LevelEditorTransformPunchScale : MonoBehaviour
{
    [SerializeField] private float _punch       = 0.2f;
    [SerializeField] private float _duration    = 0.3f;
    
    private Vector3 _cachedScale = Vector3.one;

    private Tweener _punchTweener = null;

    private void Awake()
    {
        _cachedScale = transform.localScale;
    }

    public void PunchScale(bool trigger)
    {
        if (trigger)
        {
            // Restoring the captured scale before killing any running tween keeps repeated punches
            // from starting at a mid-punch scale and drifting.
            transform.localScale = _cachedScale;
            if(_punchTweener != null)
                _punchTweener.Kill();
            _punchTweener = transform.DOPunchScale(Vector3.one * _punch, _duration, 1, 0.1f);
        }
    }
}
