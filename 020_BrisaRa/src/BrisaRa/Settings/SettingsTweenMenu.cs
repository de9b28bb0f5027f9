/*
 * Gives every settings tab a pop-in on enable. StartPos sets each tab to InitialScale. The TweenOn
 * coroutine, which is started by name, then waits _waitCamTransitionTime seconds and tweens each
 * tab to FinalScale over ScaleTweeningDuration with OutBack.
 */
using DG.Tweening;
using Rennelor.Tools.Utils;
using System.Collections;
using UnityEngine;

namespace BrisaRa.Settings
{
    public class SettingsTweenMenu : MonoBehaviour
    {
        private const float InitialScale = 0.8f;
        private const float FinalScale = 1f;
        private const float ScaleTweeningDuration = 0.5f;

        [SerializeField]    
        private RectTransform[] _tabs = null;
        [SerializeField]
        private float _waitCamTransitionTime = 0.3f;
        
        public void OnEnable()
        {
            StartPos();
            StartCoroutine("TweenOn");
        }

        private void StartPos()
        {
            // A null array skips the setup, and TweenOn checks again after its wait; an empty
            // array simply runs no iterations.
            if (_tabs == null)
            {
                return;
            }

            var initialScale = new Vector3(InitialScale, InitialScale, InitialScale);
            for (int i = 0; i < _tabs.Length; ++i)
            {
                _tabs[i].transform.localScale = initialScale;
            }
        }
        IEnumerator TweenOn()
        {
            yield return CoroutineUtils.WaitForSeconds.Get(_waitCamTransitionTime);

            if (_tabs == null)
            {
                yield break;
            }

            for (int i = 0; i < _tabs.Length; ++i)
            {
                _tabs[i].transform.DOScale(FinalScale, ScaleTweeningDuration).SetEase(Ease.OutBack);
            }
        }
    }
}
