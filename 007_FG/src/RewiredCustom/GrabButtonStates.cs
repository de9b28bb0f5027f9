/*
 * Shows the grab button's locked or unlocked look. SetState swaps the background and hand sprites
 * and flips the direction arrow. While the component is enabled it plays a DOTween fade and
 * scale-in for the hand and arrow; otherwise it snaps them to their end values. Disabling
 * mid-animation kills the tween and applies those end values.
 */
using DG.Tweening;
using Rennelor.Tools.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace RewiredCustom
{
    public class GrabButtonStates : StateSwitch
    {
        [SerializeField] private UnityEngine.UI.Image _background;
        [SerializeField] private UnityEngine.UI.Image _handIcon;
        
        [SerializeField] private UnityEngine.UI.Image _directionImage;

        [SerializeField] private Sprite _unlockedBgSprite;
        [SerializeField] private Sprite _lockedBgSprite;

        [SerializeField] private Sprite _unlockedHandSprite;
        [SerializeField] private Sprite _lockedHandSprite;

        /// <summary>
        /// Seconds; all four tweens share this duration.
        /// </summary>
        [SerializeField, Range(0.0f, 1.0f)] private float _appearanceDuration = 0.3f;
        /// <summary>
        /// Starting scale of the hand icon, which shrinks to 1 during the animation.
        /// </summary>
        [SerializeField] private float _animatedHandScale = 1.5f;
        
        private Tween _currentTween;

        public override void SetState(bool state)
        {
            // The background is optional. The hand icon and direction image are used without null
            // checks.
            if (_background)
            {
                _background.sprite = state ? _lockedBgSprite : _unlockedBgSprite;
            }

            _handIcon.sprite = state ? _lockedHandSprite : _unlockedHandSprite;

            // When true, the arrow is rotated 180 degrees about X, which flips it vertically.
            _directionImage.transform.rotation = state ? Quaternion.Euler (180, 0, 0) : Quaternion.identity;

            if (enabled)
                Animate();
            else
                SetFinalState();
        }

        private void OnDisable()
        {
            // Kill(false) stops without completing the tween, so SetFinalState writes the end
            // values and nothing stays half-faded or scaled.
            if (_currentTween != null && _currentTween.IsActive())
            {
                _currentTween.Kill(false);
                SetFinalState();
            }
        }

        private void Animate()
        {
            // The previous sequence is killed first so two sequences never drive the same images.
            _currentTween?.Kill();
            
            _handIcon.SetAlpha(0.0f);
            _handIcon.transform.localScale = new Vector3(_animatedHandScale, _animatedHandScale, _animatedHandScale);
            
            _directionImage.SetAlpha(0.0f);
            _directionImage.transform.localScale = new Vector3(1.0f, 0.0f, 1.0f);

            // Append then three Joins run all four tweens in parallel. DOColor to white takes
            // alpha from 0 to 1 over the same time the scales reach 1.
            _currentTween = DOTween.Sequence()
                .Append(_handIcon.DOColor(Color.white, _appearanceDuration))
                .Join(_handIcon.transform.DOScale(1.0f, _appearanceDuration))
                .Join(_directionImage.DOColor(Color.white, _appearanceDuration))
                .Join(_directionImage.transform.DOScaleY(1.0f, _appearanceDuration));
        }

        /// <summary>
        /// Matches the tween end values exactly, so the snapped and animated results look the same.
        /// </summary>
        private void SetFinalState()
        {
            _handIcon.color = Color.white;
            _handIcon.transform.localScale = Vector3.one;
            
            _directionImage.color = Color.white;
            _directionImage.transform.localScale = Vector3.one;
        }
    }
}
