/*
 * Animates a badge: ScaleUp sets it to minimunAmount, grows it to full size over durationScale and
 * then punches it by maximumAmount, while ScaleDown shrinks it to zero and stops this object's
 * Animator.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TweenRoundEliminated : MonoBehaviour
{
    [Header("Badge Tween")]
    [SerializeField] GameObject badge;
    [SerializeField] private Vector3 minimunAmount = new Vector3(0.5f, 0.5f, 0.5f);
    [SerializeField] private Vector3 maximumAmount = new Vector3(0.1f, 0.1f, 0.1f);
    [SerializeField, Range(0.0f, 10.0f)] private float animationTime = 0.5f;
    [SerializeField] private int vibrato = 0;
    [SerializeField] private float elasticity = 0.2f;
    [SerializeField] private float durationScale = 0.2f;
    [SerializeField] Ease easeType = Ease.InQuart;

    private void ScaleUp()
    {
        badge.transform.localScale = minimunAmount;
        DOTween.defaultTimeScaleIndependent = true;
        // OnComplete chains StartBouncing, so the punch only starts once the badge has reached
        // full size.
        badge.transform.DOScale(Vector3.one, durationScale).OnComplete(StartBouncing).SetEase(easeType);
    }

    private void StartBouncing()
    {
        DOTween.defaultTimeScaleIndependent = true;
        badge.transform.DOPunchScale(maximumAmount, animationTime, vibrato, elasticity).SetEase(easeType);
    }

    private void ScaleDown()
    {
        badge.transform.DOScale(new Vector3(1.15f, 1.15f, 1.15f), durationScale).SetEase(Ease.OutElastic);
        DOTween.defaultTimeScaleIndependent = true;
        badge.transform.DOScale(new Vector3(0, 0, 0), durationScale).SetEase(easeType);
        // Speed 0 freezes the Animator; GetComponent needs one on this same object.
        gameObject.GetComponent<Animator>().speed = 0;
    }
}
