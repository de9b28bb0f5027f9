/*
 * Plays an entrance animation for the three customizer panels each time the component is enabled.
 * OnEnable first snaps the outfits, theatrics and interface panels to 80% scale. It then starts
 * the TweenOn coroutine, which waits _waitCamTransitionTime seconds and grows all three back to
 * full scale over 0.5 s with DOTween's overshooting OutBack ease.
 */
using DG.Tweening;
using Rennelor.Tools.Utils;
using System.Collections;
using UnityEngine;

namespace BrisaRa
{
    public class CustomizerTweenMenu : MonoBehaviour
    {
        [SerializeField]
        private float _waitCamTransitionTime = 0.3f;
        [SerializeField]
        private RectTransform _outfits;
        [SerializeField]
        private RectTransform _theatrics;
        [SerializeField]
        private RectTransform _interface;

        private Vector3 _RegularTitleOrigin;

        public void OnEnable()
        {
            StartPos();
            // The coroutine is started by its name, so renaming TweenOn breaks this call without a
            // compile error.
            StartCoroutine("TweenOn");
        }

        private void StartPos()
        {
            _outfits.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
            _theatrics.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
            _interface.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
        }

        IEnumerator TweenOn()
        {
            yield return CoroutineUtils.WaitForSeconds.Get(_waitCamTransitionTime);
            _outfits.transform.DOScale(1, 0.5f).SetEase(Ease.OutBack);
            _theatrics.transform.DOScale(1, 0.5f).SetEase(Ease.OutBack);
            _interface.transform.DOScale(1, 0.5f).SetEase(Ease.OutBack);
        }
    }
}
