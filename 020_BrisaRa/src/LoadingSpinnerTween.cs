/*
 * Plays an intro animation each time the loading spinner is enabled, one short delay after
 * enabling. The spinner fades in from transparent while its scale eases down to one. An optional
 * face image pops up from zero scale with an overshooting ease.
 */
using DG.Tweening;
using Rennelor.Tools.Utils;
using UnityEngine;
using UnityEngine.UI;

public class LoadingSpinnerTween : MonoBehaviour
{
    [SerializeField] private Image _spinnerImage = null;
    [SerializeField] private Image _spinnerFaceImage = null;

    [Header("Tween config")]
    [SerializeField]
    private float _spinnerAppearDuration = 1f;
    
    [SerializeField]
    private float _spinnerFaceAppearDuration = 0.5f;

    void OnEnable()
    {
        ActionsUtils.PerformAction(this, 0.01f, PlayAppearTween); //1 frame delay for positions to be set correctly
    }

    void PrepareAppearTween()
    {
        _spinnerImage.SetAlpha(0);
        // This multiplies the current scale, and the tween then always targets one. A spinner at
        // scale 1 starts at 1.1.
        _spinnerImage.transform.localScale *= 1.1f;
        if (_spinnerFaceImage != null)
        {
            _spinnerFaceImage.transform.localScale = Vector3.zero;
        }
    }

    void PlayAppearTween()
    {
        PrepareAppearTween();
        _spinnerImage.DOFade(1, _spinnerAppearDuration).SetEase(Ease.OutSine);
        _spinnerImage.transform.DOScale(Vector3.one, _spinnerAppearDuration).SetEase(Ease.OutSine);

        // The face tween runs alongside the spinner's and, with the default durations, ends at 0.5
        // s while the spinner takes 1 s.
        if (_spinnerFaceImage)
        {
            _spinnerFaceImage.transform.DOScale(Vector3.one, _spinnerFaceAppearDuration).SetEase(Ease.OutBack);
        }
    }
}
