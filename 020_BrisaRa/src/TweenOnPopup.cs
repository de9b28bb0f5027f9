/*
 * Pops this object in: it snaps to a small scale, eases up to full size, then punches, all in one
 * sequence. Restarting first completes and kills the previous sequence, so overlapping plays do
 * not leave a partial scale.
 */
using DG.Tweening;
using UnityEngine;

public class TweenOnPopup : MonoBehaviour
{
    [SerializeField]
    private Vector3 minimunAmount = new Vector3(0.5f, 0.5f, 0.5f);
    /// <summary>
    /// Punch is added on top of full scale, so the default 0.1 briefly reaches about 1.1.
    /// </summary>
    [SerializeField]
    private Vector3 maximumAmount = new Vector3(0.1f, 0.1f, 0.1f);
    [SerializeField]
    [Range(0, 10)]
    private float animationTime = 0.05f;
    [SerializeField]
    private int vibrato = 0;
    [SerializeField]
    private float elasticity = 0.1f;
    [SerializeField]
    private float durationScale = 0.3f;
    [SerializeField]
    private bool autoPlayOnEnable = true;
    [SerializeField]
    private Ease easeType = Ease.InQuart;

    private Tween _tweener;

    private void OnEnable()
    {
        if (autoPlayOnEnable)
        {
            BeginTween();
        }
    }

    public void BeginTween()
    {
        _tweener?.Kill(true);
        ScaleUp();
    }

    private void ScaleUp()
    {
        Sequence seq = DOTween.Sequence();
        transform.localScale = minimunAmount;
        seq.Append(transform.DOScale(Vector3.one, durationScale).SetEase(easeType));
        seq.Append(transform.DOPunchScale(maximumAmount, animationTime, vibrato, elasticity));
        _tweener = seq;
    }
}
