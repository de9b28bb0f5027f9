/*
 * Plays scale-and-fade tweens for a challenge panel and fires its feedback effects. Entry starts
 * slightly enlarged and transparent, then eases back to normal size and full opacity. Close grows
 * to the enlarged size while fading out and returns its duration so callers can wait that long.
 * Both sequences run on unscaled time, so they play while timeScale is zero.
 */
using DG.Tweening;
using UnityEngine;

public class LiveEventsChallengeAnims : MonoBehaviour
{
    [Header("Tweening")]
    [SerializeField] private float _entryTweenDuration = .4f;
    [SerializeField] private float _exitTweenDuration = .25f;
    [SerializeField] private float _targetScaleTween = 1.1f;
    [SerializeField] private RectTransform _completedCheckRT;
    
    [Tooltip("Canvas group to fade for the entry and close tween")]
    [SerializeField] private CanvasGroup _canvasGroup;

    public void DoEntryTween(bool isComplete)
    {
        transform.localScale = _targetScaleTween * Vector3.one;
        
        _canvasGroup.alpha = 0;
        
        Sequence seq = DOTween.Sequence();
        seq.Append(transform.DOScale(Vector3.one, _entryTweenDuration).SetEase(Ease.OutBack));
        seq.Join(_canvasGroup.DOFade(1, _entryTweenDuration));
        seq.SetUpdate(true);
    }
    public float DoCloseTween()
    {
        Sequence seq = DOTween.Sequence();
        seq.Append(transform.DOScale(_targetScaleTween * Vector3.one, _exitTweenDuration));
        seq.Join(_canvasGroup.DOFade(0, _exitTweenDuration));
        seq.SetUpdate(true);

        return _exitTweenDuration;
    }

    public Tweener PunchCompletedCheck()
    {
        // The punch tween stays on normal time and is returned so callers can chain or wait on it.
        return _completedCheckRT.DOPunchScale(Vector3.one * 0.5f, 0.25f);
    }

    /// <summary>
    /// Calls to this method are dropped unless the FMOD_ENABLED symbol is defined where they are
    /// made.
    /// </summary>
    [System.Diagnostics.Conditional("FMOD_ENABLED")]
    public void PlayCompletedSFX()
    {
        AudioManager.PlayOneShot(AudioManager.EventMasterData.ChallengeComplete);
    }

    [System.Diagnostics.Conditional("FMOD_ENABLED")]
    public void PlayProgressSFX()
    {
        AudioManager.PlayOneShot(AudioManager.EventMasterData.ChallengesProgressBar);
    }
}
