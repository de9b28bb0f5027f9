/*
 * Plays a spawn animation each time the object is enabled. It snaps to a small scale, tweens back
 * to its enabled scale, then plays a punch scale and sets IsComplete when that finishes.
 */
using DG.Tweening;
using UnityEngine;

public class ScaleUpSpawnObject : MonoBehaviour
{
    [SerializeField] private Vector3 minimunAmount = new Vector3(.5f, .5f, .5f);
    [SerializeField] private Vector3 maximumAmount = new Vector3(.1f, .1f, .1f);
    [Range(0f, 10f)]
    [SerializeField] private float animationTime = .05f;
    [SerializeField] private int vibrato = 0;
    [SerializeField] private float elasticity = .1f;
    [SerializeField] private float durationScale = .7f;
    [SerializeField] private bool autoPlayOnEnable = true;
    [SerializeField] private Ease easeType = Ease.InQuart;

    private Vector3 _initialScale;

    public bool IsComplete { get; private set; }

    private void OnEnable()
    {
        // The scale at enable time is the target, so the object must have its final size before it
        // is enabled.
        _initialScale = transform.localScale;
        IsComplete = false;

        if (autoPlayOnEnable)
        {
            ScaleUp();
        }
    }

    private void SetComplete()
    {
        IsComplete = true;
    }

    private void StartBouncing()
    {
        // This sets DOTween's global default, so every tween created afterwards, anywhere, runs on
        // unscaled time.
        DOTween.defaultTimeScaleIndependent = true;
        transform.DOPunchScale(maximumAmount, animationTime, vibrato, elasticity).SetEase(easeType).OnComplete(SetComplete);
    }

    private void ScaleUp()
    {
        transform.localScale = minimunAmount;
        DOTween.defaultTimeScaleIndependent = true;
        transform.DOScale(_initialScale, durationScale).OnComplete(StartBouncing).SetEase(easeType);
    }
}
