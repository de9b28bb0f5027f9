/*
 * Shows one completed-challenge entry after a game by wrapping an inner challenge entry view.
 * SetData hands a ChallengeData to that inner view with text animation turned off, and notes
 * whether progress has reached goal. The caller then drives the entry and exit tweens, the
 * check-mark punch and the completion sound. Awake sets the CanvasGroup alpha to zero, so the
 * entry stays invisible until DoEntryTween fades it in. Every tween here runs on unscaled time
 * through SetUpdate(true).
 */
using DG.Tweening;
using FallGuys.Player.Protocol.Client.Challenges;
using Rennelor.Tools.MVVM;
using UnityEngine;
using UnityEngine.UI;
using static AudioManager;

namespace BrisaRa.Challenges
{
    public class ChallengesPostGameEntryViewModel : ViewModel
    {
        [SerializeField] private ChallengesEntryViewModel _challengesEntryViewModel = null;
        [SerializeField] private RectTransform _completedCheckRT = null;

        /// <summary>
        /// The setter raises a deferred property change so bound views pick up visibility.
        /// </summary>
        bool _isVisible = true;
        public bool IsVisible
        {
            get => _isVisible;
            private set
            {
                _isVisible = value;
                RaisePropertyChangedDeferred(nameof(IsVisible));
            }
        }

        private ChallengeData _challengeData = null;

        private CanvasGroup _canvasGroup;
        private bool _isChallengeCompleted;

        #region Tweens
        [Header("Tweening")]
        [SerializeField]
        private float _entryTweenDuration = 0.4f;

        [SerializeField]
        private float _exitTweenDuration = 0.25f;

        [SerializeField]
        private float _targetScaleTween = 1.1f;
        #endregion

        private void Awake()
        {
            _canvasGroup = GetComponent<CanvasGroup>();
            if (_canvasGroup != null)
            {
                _canvasGroup.alpha = 0f;
            }
        }

        /// <summary>
        /// The challenge is stored only when the inner entry view is assigned; otherwise
        /// GetChallenge keeps returning null.
        /// </summary>
        public override void SetData(object data)
        {
            base.SetData(data);
            if (data is ChallengeData challenge)
            {
                if (_challengesEntryViewModel)
                {
                    _challengeData = challenge;
                    _challengesEntryViewModel.DisableTextAnimation = true;
                    _challengesEntryViewModel.SetData(challenge);
                    // For example, progress 5 with goal 5 counts as completed, and 4 with goal 5
                    // does not.
                    _isChallengeCompleted = challenge.Progress >= challenge.Goal;
                }
            }
        }

        public void SetVisibility(bool visible)
        {
            IsVisible = visible;
        }
        
        /// <summary>
        /// Starts at _targetScaleTween scale with alpha 0, then shrinks to 1 with an OutBack
        /// overshoot while fading in over the same duration. This needs the CanvasGroup found in
        /// Awake, because it is used without a check.
        /// </summary>
        public void DoEntryTween()
        {
            transform.localScale = _targetScaleTween * Vector3.one;
            _canvasGroup.alpha = 0f;

            var seq = DOTween.Sequence();
            seq.Append(transform.DOScale(Vector3.one, _entryTweenDuration).SetEase(Ease.OutBack));
            seq.Join(_canvasGroup.DOFade(1f, _entryTweenDuration));
            seq.SetUpdate(true);
        }

        /// <summary>
        /// Returns the tween duration so the caller can wait that long before the next step.
        /// </summary>
        public float DoCloseTween()
        {
            var seq = DOTween.Sequence();
            seq.Append(transform.DOScale(_targetScaleTween * Vector3.one, _exitTweenDuration));
            seq.Join(_canvasGroup.DOFade(0f, _exitTweenDuration));
            seq.SetUpdate(true);

            return _exitTweenDuration;
        }

        public Tweener PunchCompletedCheck()
        {
            // Punches the check mark by half its scale on each axis for 0.25 s, with one vibration
            // and full elasticity. The tweener is returned so the caller can chain or wait on it.
            return _completedCheckRT.DOPunchScale(Vector3.one * 0.5f, 0.25f, 1, 1f);
        }

        /// <summary>
        /// Calls to this method, including argument evaluation, are removed at compile time unless
        /// FMOD_ENABLED is defined.
        /// </summary>
        [System.Diagnostics.Conditional("FMOD_ENABLED")]
        public void PlayCompletedSFX()
        {
            AudioManager.PlayOneShot(AudioManager.EventMasterData.ChallengeComplete);
        }

        public ChallengeData GetChallenge()
        {
            return _challengeData;
        }

        public ChallengesEntryViewModel ChallengesEntryViewModel
        {
            get
            {
                return _challengesEntryViewModel;
            }
        }
    }
}
