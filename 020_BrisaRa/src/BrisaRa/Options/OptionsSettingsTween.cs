/*
 * Pops the options settings panel in on each enable, with no camera-transition delay. The backing
 * starts at 80% scale and the page content at 42%, and both tween straight to full scale with
 * OutBack. The content's slightly longer 0.52 s makes it settle just after the backing.
 */
using DG.Tweening;
using Rennelor.Tools.Utils;
using UnityEngine;

namespace BrisaRa.Options
{
    public class OptionsSettingsTween : MonoBehaviour
    {
        [SerializeField]
        private RectTransform _settingsBacking;
        [SerializeField]
        private RectTransform _settingsPageContent;

        public void OnEnable()
        {
            StartPos();
        }

        private void StartPos()
        {
            _settingsBacking.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
            _settingsPageContent.transform.localScale = new Vector3(0.42f, 0.42f, 0.42f);
            TweenOn();
        }

        private void TweenOn()
        {
            _settingsBacking.transform.DOScale(1, 0.5f).SetEase(Ease.OutBack);
            _settingsPageContent.transform.DOScale(1, 0.52f).SetEase(Ease.OutBack);
        }
    }
}
