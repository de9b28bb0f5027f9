/*
 * Animates the main menu's player name tag, level, fame bar and logo into place each time the
 * component is enabled. Awake records the logo's authored scale once. Each OnEnable shrinks every
 * element, and the TweenOn coroutine waits _waitCamTransitionTime seconds before tweening them
 * back over 0.5 s with an OutBack ease.
 */
using DG.Tweening;
using Rennelor.Tools.Utils;
using System.Collections;
using UnityEngine;

namespace BrisaRa
{
    public class MainMenuTween : MonoBehaviour
    {
        [Header("References")]
        [SerializeField]
        private float _waitCamTransitionTime = 0.3f;
        [SerializeField]
        private RectTransform _playerNameTag;
        [SerializeField]
        private RectTransform _playerLevel;
        [SerializeField]
        private RectTransform _fameBar;
        [SerializeField]
        private RectTransform _logoFallGuys;

        private Vector3 _logoInitialScale;

        private void Awake()
        {
            // This is captured before any OnEnable shrinks the logo, so every enable restores the
            // authored scale rather than a shrunk one.
            _logoInitialScale = _logoFallGuys.localScale;
        }

        public void OnEnable()
        {
            StartPos();
            StartCoroutine(TweenOn());
        }

        private void StartPos()
        {
            _playerNameTag.transform.localScale = new Vector3(0.95f, 0.95f, 1f);
            _playerLevel.transform.localScale = new Vector3(0.95f, 0.95f, 1f);
            _fameBar.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
            // The start scale is relative to the authored scale: a logo authored at (2,2,2) starts
            // at (1.4,1.4,1.4) and tweens back to (2,2,2).
            _logoFallGuys.transform.localScale = _logoInitialScale * 0.7f;
        }

        IEnumerator TweenOn()
        {
            yield return CoroutineUtils.WaitForSeconds.Get(_waitCamTransitionTime);
            _playerNameTag.DOScale(1, 0.5f).SetEase(Ease.OutBack);
            _playerLevel.DOScale(1, 0.5f).SetEase(Ease.OutBack);
            _fameBar.transform.DOScale(1, 0.5f).SetEase(Ease.OutBack);
            _logoFallGuys.transform.DOScale(_logoInitialScale, 0.5f).SetEase(Ease.OutBack);
        }
    }
}
