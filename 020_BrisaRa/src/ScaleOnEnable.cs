/*
 * Pops the target up on enable and shrinks it back on disable. Each handler kills the running
 * tween before starting a new one, so rapid toggling never stacks tweens. Both target sizes derive
 * from this object's own scale, recorded in Awake.
 */
using DG.Tweening;
using UnityEngine;

public class ScaleOnEnable : MonoBehaviour
{
    [SerializeField]
    private Vector3 _scaleUp = new Vector3(0.1f, 0.1f, 0.1f);
    [SerializeField]
    private GameObject _target;
    public float _scaleUpDuration = 0.2f;
    public float _scaleDownDuration = 0.1f;

    private Vector3 _startLocalScale;

    private Tween _tween;

    private void Awake()
    {
        _startLocalScale = transform.localScale;
    }

    private void OnEnable()
    {
        if (_target != null)
        {
            _tween?.Kill();
            _tween = _target.transform.DOScale(_startLocalScale + _scaleUp, _scaleUpDuration).SetEase(Ease.OutBack);
        }
    }

    private void OnDisable()
    {
        if (_target != null)
        {
            _tween?.Kill();
            _tween = _target.transform.DOScale(_startLocalScale, _scaleDownDuration).SetEase(Ease.OutBack);
        }
    }
}
