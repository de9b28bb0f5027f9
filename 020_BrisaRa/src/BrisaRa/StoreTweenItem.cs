/*
 * Drives two separate entrance animations on the store's item screen. On enable, the item info box
 * and purchase button grow to full scale with OutBack, starting from 80% and 50%. On disable,
 * MainMenuStartPos records where the feature and regular titles currently sit and shifts them left
 * by half the screen width. It then squashes the titles, shrinks both item grids, and immediately
 * tweens them all back.
 */
using DG.Tweening;
using Rennelor.Tools.Utils;
using UnityEngine;

namespace BrisaRa
{
    public class StoreTweenItem : MonoBehaviour
    {
        [Header("Main Store Screen")]
        [SerializeField]
        private RectTransform _FeatureTitle;

        [SerializeField]
        private RectTransform _RegularTitle;

        [SerializeField]
        private RectTransform _featureItemGrid;

        [SerializeField]
        private RectTransform _regularItemGrid;

        [Header("Item Purchase Screen")]
        [SerializeField]
        private RectTransform _itemInfoBox;

        [SerializeField]
        private RectTransform _purchaseButton;

        private Vector3 _FeatureTitleOrigin;
        private Vector3 _RegularTitleOrigin;

        /// <summary>
        /// MainMenuStartPos is public, so it can also be called directly to replay the title and
        /// grid animation.
        /// </summary>
        public void OnDisable()
        {
            MainMenuStartPos();
        }

        public void MainMenuStartPos()
        {
            // The origins are re-read on every call, so the slide returns each title to wherever
            // it was when the call began, not to a fixed authored spot.
            _FeatureTitleOrigin = new Vector3(_FeatureTitle.anchoredPosition3D.x, _FeatureTitle.anchoredPosition3D.y, _FeatureTitle.anchoredPosition3D.z);
            _RegularTitleOrigin = new Vector3(_RegularTitle.anchoredPosition3D.x, _RegularTitle.anchoredPosition3D.y, _RegularTitle.anchoredPosition3D.z);
            _FeatureTitle.transform.localScale = new Vector3(0.8f, 1f, 1f);
            // For example, with Screen.width 1920 and x at 50, the title jumps to -910, and
            // MainMenuTweenOn then slides it back to 50 over 0.4 s.
            _FeatureTitle.anchoredPosition3D = new Vector3(_FeatureTitle.anchoredPosition3D.x - Screen.width / 2, _FeatureTitle.anchoredPosition3D.y, _FeatureTitle.anchoredPosition3D.z);
            _RegularTitle.transform.localScale = new Vector3(0.8f, 1f, 1f);
            _RegularTitle.anchoredPosition3D = new Vector3(_RegularTitle.anchoredPosition3D.x - Screen.width / 2, _RegularTitle.anchoredPosition3D.y, _RegularTitle.anchoredPosition3D.z);
            _featureItemGrid.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
            _regularItemGrid.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
            MainMenuTweenOn();
        }

        private void MainMenuTweenOn()
        {
            _FeatureTitle.DOAnchorPosX(_FeatureTitleOrigin.x, 0.4f);
            _FeatureTitle.transform.DOScale(new Vector3(1, 1, 1), 0.7f).SetEase(Ease.OutBack);
            _RegularTitle.DOAnchorPosX(_RegularTitleOrigin.x, 0.4f);
            _RegularTitle.transform.DOScale(new Vector3(1, 1, 1), 0.7f).SetEase(Ease.OutBack); ;
            _featureItemGrid.transform.DOScale(1, 0.5f).SetEase(Ease.OutBack);
            ;
            _regularItemGrid.transform.DOScale(1, 0.5f).SetEase(Ease.OutBack); ;
        }

        public void OnEnable()
        {
            StartPos();
        }

        private void StartPos()
        {
            _itemInfoBox.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
            // The button starts smaller than the info box, so over the same 0.5 s it grows through
            // a wider range.
            _purchaseButton.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
            TweenOn();
        }

        private void TweenOn()
        {
            _itemInfoBox.transform.DOScale(1, 0.5f).SetEase(Ease.OutBack);
            _purchaseButton.transform.DOScale(1, 0.5f).SetEase(Ease.OutBack);
        }
    }
}
