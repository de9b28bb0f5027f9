/*
 * Shows a reward lock icon and animates it unlocking. SetLocked sets the sprite directly, while
 * DOUnlockTween builds a DOTween sequence that scales the icon up, swaps in the unlocked sprite at
 * the peak, pauses briefly and scales it back down. Both first complete any running tween, so its
 * sprite change cannot land afterwards.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Scripts.UI.RewardScreen
{
    [RequireComponent(typeof(Image))]
    public class RewardLockTween : MonoBehaviour
    {
        [SerializeField]
        private Image _rewardLockImage;

        [Header("Assets")]
        [SerializeField]
        private Sprite _lockedSprite;
        [SerializeField]
        private Sprite _unlockedSprite;

        private Tween _tween;

        private void Reset()
        {
            // Unity calls Reset when the component is added or reset in the editor, so the image
            // defaults to this object's own Image.
            _rewardLockImage = GetComponent<Image>();
        }

        public void SetLocked(bool locked)
        {
            // Completing jumps the previous sequence to its end and runs its sprite callback
            // before this assignment overrides it.
            _tween?.Complete();
            _rewardLockImage.sprite = locked ? _lockedSprite : _unlockedSprite;
        }

        public Tween DOUnlockTween(float duration)
        {
            _tween?.Complete();

            var tweenSequence = DOTween.Sequence();
            // Each scale half takes duration / 2, so the whole sequence lasts duration plus the
            // 0.05 s pause; for example, 1 s gives 1.05 s.
            tweenSequence.Append(_rewardLockImage.rectTransform.DOScale(Vector3.one * 1.5f, duration / 2).SetEase(Ease.InCubic));
            tweenSequence.AppendCallback(() => { _rewardLockImage.sprite = _unlockedSprite; });
            tweenSequence.AppendInterval(0.05f);
            tweenSequence.Append(_rewardLockImage.rectTransform.DOScale(Vector3.one, duration / 2).SetEase(Ease.OutCubic));

            _tween = tweenSequence;
            return tweenSequence;
        }
    }
}
