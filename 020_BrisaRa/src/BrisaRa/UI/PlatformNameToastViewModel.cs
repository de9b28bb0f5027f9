/*
 * Shows a toast with a platform name and image once platform services exist. It plays an appear
 * tween and sets HasDisplayed when the toast has finished showing. PlatformName and PlatformImage
 * raise change notifications for bound views.
 */
using System.Collections;
using FG.Common;
using BrisaRa.Tweening;
using Rennelor.Tools.MVVM;
using Rennelor.Tools.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace BrisaRa.UI
{
    public class PlatformNameToastViewModel : ViewModel
    {
        private const float _displayDelayTime = 0.5f;
        
        [SerializeField] private CanvasGroup _canvasGroup;
        [SerializeField] private AppearTween _tween;
        
        public bool HasDisplayed { get; private set; }

        private string _platformName;

        public string PlatformName
        {
            get => _platformName;

            set 
            {
                _platformName = value;
                RaisePropertiesChanged("PlatformName");
            }
        }

        private Texture2D _platformImage;
        public Texture2D PlatformImage
        {
            get => _platformImage;

            set
            {
                _platformImage = value;
                RaisePropertiesChanged("PlatformImage");
            }
        }

        public void ShowToast()
        {
            // The object is activated first because Unity cannot start a coroutine on an inactive
            // GameObject.
            gameObject.SetActive(true);
            StartCoroutine(WaitForPlatformName());
        }

        private IEnumerator WaitForPlatformName()
        {
            // Kept invisible while waiting for PlatformServices.Current.
            _canvasGroup.alpha = 0f;
            yield return CoroutineUtils.WaitUntil(() => PlatformServices.Current != null);
            RectTransform rectTransform = (RectTransform)transform;
            // The current x is taken as the resting position. The coroutine waits until the
            // anchored x equals this value exactly, then waits 0.5 seconds more before it sets
            // HasDisplayed.
            float targetX = rectTransform.anchoredPosition.x;
            _canvasGroup.alpha = 1f;
            _tween.Play();
            yield return CoroutineUtils.WaitUntil(() => rectTransform.anchoredPosition.x == targetX);
            yield return CoroutineUtils.WaitForSeconds.Get(_displayDelayTime);
            HasDisplayed = true;
        }
    }
}
