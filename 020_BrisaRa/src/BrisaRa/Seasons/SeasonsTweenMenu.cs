/*
 * Runs the seasons screen entrance: the feature and helper titles slide in from the left while
 * their horizontal squash eases out, and the fame bar and selected featured item grow from 90%
 * scale. Awake records the titles' authored anchored positions. OnEnable moves everything to its
 * start state and starts TweenSequence, which waits _waitCamTransitionTime seconds before
 * tweening. OnDisable puts every element back to its recorded state, so the next enable starts
 * from the same place.
 */
using DG.Tweening;
using Rennelor.Tools.Utils;
using System.Collections;
using UnityEngine;

namespace BrisaRa.Seasons
{
    public class SeasonsTweenMenu : MonoBehaviour
    {
        [SerializeField]
        private float _waitCamTransitionTime = 0.3f;
        [SerializeField]
        private RectTransform _FeatureTitle;

        [SerializeField]
        private RectTransform _HelperTitle;

        [SerializeField]
        private RectTransform _rewards;

        [SerializeField]
        private RectTransform _fameBar;

        [SerializeField]
        private RectTransform _selectedFeaturedItem;

        private Vector3 _FeatureTitleOrigin;
        private Vector3 _HelperTitleOrigin;

        private void Awake()
        {
            // These are recorded once, before any offset is applied. TweenSequence slides back to
            // these x values, and ResetSequence restores them.
            _FeatureTitleOrigin = new Vector3(_FeatureTitle.anchoredPosition3D.x, _FeatureTitle.anchoredPosition3D.y, _FeatureTitle.anchoredPosition3D.z);
            _HelperTitleOrigin = new Vector3(_HelperTitle.anchoredPosition3D.x, _HelperTitle.anchoredPosition3D.y, _HelperTitle.anchoredPosition3D.z);
        }

        public void OnEnable()
        {
            InitSequence();
            StartCoroutine(TweenSequence());
        }
        
        private void OnDisable()
        {
            // Without this reset, each enable would subtract another half screen width from
            // wherever the titles were left.
            ResetSequence();
        }
        
        private void InitSequence()
        {
            _FeatureTitle.transform.localScale = new Vector3(0.7f, 1f, 1f);
            // This shifts the title left by half the screen width, using integer division: with
            // Screen.width 1920 and an origin x of 100, the title starts at x = -860 and slides
            // back to 100.
            _FeatureTitle.anchoredPosition3D = new Vector3(_FeatureTitle.anchoredPosition3D.x - Screen.width / 2, _FeatureTitle.anchoredPosition3D.y, _FeatureTitle.anchoredPosition3D.z);

            _HelperTitle.transform.localScale = new Vector3(0.7f, 1f, 1f);
            _HelperTitle.anchoredPosition3D = new Vector3(_HelperTitle.anchoredPosition3D.x - Screen.width / 2, _HelperTitle.anchoredPosition3D.y, _HelperTitle.anchoredPosition3D.z);

            _fameBar.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
            _selectedFeaturedItem.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
        }
        
        private void ResetSequence()
        {
            _FeatureTitle.transform.localScale = Vector3.one;
            _FeatureTitle.anchoredPosition3D = _FeatureTitleOrigin;

            _HelperTitle.transform.localScale = Vector3.one;
            _HelperTitle.anchoredPosition3D = _HelperTitleOrigin;
            
            _fameBar.transform.localScale = Vector3.one;
            _selectedFeaturedItem.transform.localScale = Vector3.one;
        }

        IEnumerator TweenSequence()
        {
            yield return CoroutineUtils.WaitForSeconds.Get(_waitCamTransitionTime);
            // The slide uses DOTween's default ease and finishes in 0.4 s, before the 0.7 s
            // OutBack scale does.
            _FeatureTitle.DOAnchorPosX(_FeatureTitleOrigin.x, 0.4f);
            _FeatureTitle.transform.DOScale(new Vector3(1, 1, 1), 0.7f).SetEase(Ease.OutBack);

            _HelperTitle.DOAnchorPosX(_HelperTitleOrigin.x, 0.4f);
            _HelperTitle.transform.DOScale(new Vector3(1, 1, 1), 0.7f).SetEase(Ease.OutBack);

            _fameBar.transform.DOScale(1, 0.5f).SetEase(Ease.OutBack);
            _selectedFeaturedItem.transform.DOScale(1, 0.5f).SetEase(Ease.OutBack);
        }
    }
}
