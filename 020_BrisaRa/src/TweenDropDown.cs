/*
 * Moves this object's local position between two serialized points with a DOTween tween. Each play
 * first snaps to its start point, so it always begins from a known place, and the tweener is
 * returned so the caller can chain or wait on it.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class TweenDropDown : MonoBehaviour
{
    [SerializeField]
    private float _animationTime = 1f;
    [SerializeField]
    private Ease _easeType = Ease.InQuart;
    [SerializeField]
    private Vector3 _upPoint;
    [SerializeField]
    private Vector3 _downPoint;

    public Tweener PlayDropDown()
    {
        transform.localPosition = _upPoint;
        return transform.DOLocalMove(_downPoint, _animationTime).SetEase(_easeType);
    }

    public Tweener PlayGoUp()
    {
        transform.localPosition = _downPoint;
        return transform.DOLocalMove(_upPoint, _animationTime).SetEase(_easeType);
    }

    /// <summary>
    /// Complete jumps any running tween on this transform to its end position before Kill removes
    /// it.
    /// </summary>
    private void TryStop()
    {
        if (DOTween.IsTweening(transform))
        {
            DOTween.Complete(transform);
            DOTween.Kill(transform);
        }
    }
}
