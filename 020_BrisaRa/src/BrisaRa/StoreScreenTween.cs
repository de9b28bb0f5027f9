/*
 * Animates the store's main screen and nudges the store camera when a purchase panel opens. Awake
 * records the two titles' anchored positions. Each OnEnable starts TweenOn, which moves the titles
 * and active shop entries to their start state, waits _waitCamTransitionTime seconds, and tweens
 * everything back. Setup supplies the camera and records the return point that PurchasePanelTween
 * uses.
 */
using DG.Tweening;
using Rennelor.Tools.Utils;
using System.Collections;
using UnityEngine;

namespace BrisaRa
{
    public class StoreScreenTween : MonoBehaviour
    {
        [Header("Main Store Screen")]
        [SerializeField]
        private float _waitCamTransitionTime = 0.3f;
        [SerializeField]
        private RectTransform _FeatureTitle;

        [SerializeField]
        private RectTransform _RegularTitle;

        [SerializeField] 
        private RectTransform[] _platformShopEntryPoint;

        private Camera _storeCamera;

        private Vector3 _FeatureTitleOrigin;
        private Vector3 _RegularTitleOrigin;

        private Vector3 _storeCameraOrigin;

        private void Awake()
        {
            _FeatureTitleOrigin = _FeatureTitle.anchoredPosition3D;
            _RegularTitleOrigin = _RegularTitle.anchoredPosition3D;
        }
        
        public void OnEnable()
        {
            StartCoroutine("TweenOn");
        }

        /// <summary>
        /// Setup must run before PurchasePanelTween for the camera nudge to happen; the origin is
        /// the camera's local position at the moment Setup is called.
        /// </summary>
        public void Setup(Camera camera)
        {
            _storeCamera = camera;
            _storeCameraOrigin = _storeCamera.transform.localPosition;
        }
        
        private void StartPos()
        {
            _FeatureTitle.transform.localScale = new Vector3(0.8f, 1f, 1f);
            // The offset is taken from the current position: with Screen.width 1280 and x at 0,
            // the title starts at -640 and slides back to the origin recorded in Awake.
            _FeatureTitle.anchoredPosition3D = new Vector3(_FeatureTitle.anchoredPosition3D.x - Screen.width / 2, _FeatureTitle.anchoredPosition3D.y, _FeatureTitle.anchoredPosition3D.z);
            _RegularTitle.transform.localScale = new Vector3(0.8f, 1f, 1f);
            _RegularTitle.anchoredPosition3D = new Vector3(_RegularTitle.anchoredPosition3D.x - Screen.width / 2, _RegularTitle.anchoredPosition3D.y, _RegularTitle.anchoredPosition3D.z);

            foreach (var platformShopEntry in _platformShopEntryPoint)
            {
                if (!platformShopEntry.gameObject.activeInHierarchy)
                {
                    continue;
                }

                platformShopEntry.localScale = new Vector3(0.85f, 0.85f, 0.85f);
            }
        }

        private IEnumerator TweenOn()
        {
            // StartPos runs synchronously, before the coroutine's first yield, so the start state
            // is applied on the same frame as OnEnable.
            StartPos();
            yield return CoroutineUtils.WaitForSeconds.Get(_waitCamTransitionTime);
            _FeatureTitle.DOAnchorPosX(_FeatureTitleOrigin.x, 0.4f);
            _FeatureTitle.transform.DOScale(new Vector3(1, 1, 1), 0.7f).SetEase(Ease.OutBack);
            _RegularTitle.DOAnchorPosX(_RegularTitleOrigin.x, 0.4f);
            _RegularTitle.transform.DOScale(new Vector3(1, 1, 1), 0.7f).SetEase(Ease.OutBack);

            foreach (var platformShopEntry in _platformShopEntryPoint)
            {
                if (!platformShopEntry.gameObject.activeInHierarchy)
                {
                    continue;
                }

                platformShopEntry.transform.DOScale(1, 0.5f).SetEase(Ease.OutBack);
            }        
        }

        public void PurchasePanelTween()
        {
            if (_storeCamera != null)
            {
                // Raises the camera 0.3 units and eases it back over 0.7 s: with an origin y of
                // 1.0, it jumps to 1.3 and settles at 1.0 after an OutBack overshoot.
                _storeCamera.transform.localPosition += 0.3f * Vector3.up;
                _storeCamera.transform.DOLocalMove(_storeCameraOrigin, 0.7f).SetEase(Ease.OutBack);
            }
        }
    }
}
