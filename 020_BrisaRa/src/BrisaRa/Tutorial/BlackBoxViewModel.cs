/*
 * A drop-down tutorial message box that shows a text and an optional emote sprite. Show slides it
 * down through the TweenDropDown and Hide slides it back up, with _isActive keeping either call
 * from replaying its animation. When AutoCloseDelay is above zero, Show also starts a coroutine
 * that checks the time at the end of every frame and calls Hide once that many seconds have passed
 * since the most recent Show.
 */
using System.Collections;
using Rennelor.Tools.Utils;
using Rennelor.Tools.MVVM;
using UnityEngine.UI;
using TMPro;
using UnityEngine;

namespace BrisaRa.Tutorial
{
    public class BlackBoxViewModel : ViewModel
    {
        public float AutoCloseDelay { get; set; } = 0f;

        [SerializeField] private Image _emoteImage = null;

        [SerializeField] private TextMeshProUGUI _message = null;

        [SerializeField] private TweenDropDown _tweenDropDown = null;

        private bool _isActive = false;
        private float _lastShowTime = 0f;
        private Coroutine _autoHideCoroutine = null;

        public string Message
        {
            get { return _message.text; }
            set { _message.text = value; }
        }

        public Sprite Emote
        {
            get { return _emoteImage.sprite; }
            set
            {
                _emoteImage.sprite = value;
                bool emoteActive = _emoteImage.sprite != null;
                // The emote's parent object is hidden when the sprite is null, so a message
                // without an emote shows no empty frame.
                _emoteImage.transform.parent.gameObject.SetActive(emoteActive);
            }
        }

        private void OnDisable()
        {
            if(_autoHideCoroutine != null)
            {
                StopCoroutine(_autoHideCoroutine);
            }
        }

        public void Show()
        {
            // This is updated even while the box is already visible, so a repeated Show pushes the
            // auto-close back. For example, with a delay of 3, a Show at 10 s and another at 12 s
            // close the box just after 15 s.
            _lastShowTime = Time.time;
            if(!_isActive)
            {
                _tweenDropDown.PlayDropDown();
                _isActive = true;
                if(CanStartAutoHide())
                {
                    _autoHideCoroutine = StartCoroutine(AutoHide());
                }
            }
        }

        public void Hide()
        {
            if(_isActive)
            {
                _tweenDropDown.PlayGoUp();
                _isActive = false;
                if(_autoHideCoroutine != null)
                {
                    StopCoroutine(_autoHideCoroutine);
                    _autoHideCoroutine = null;
                }
            }
        }

        private bool CanStartAutoHide()
        {
            // Hide sets the handle back to null, so the next Show can start a new auto-hide loop.
            return AutoCloseDelay > 0f && _autoHideCoroutine == null;
        }

        private IEnumerator AutoHide()
        {
            WaitForEndOfFrame wof = CoroutineUtils.WaitForEndOfFrame;
            while(true)
            {
                if(Time.time > (_lastShowTime + AutoCloseDelay))
                {
                    // Hide stops this same coroutine, so the loop ends here.
                    Hide();
                }
                yield return wof;
            }
        }
    }
}
