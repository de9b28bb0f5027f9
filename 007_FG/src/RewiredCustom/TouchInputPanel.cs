using UnityEngine;

namespace RewiredCustom
{
    /// <summary>
    /// A panel of touch controls that fades in and out. IsEnabled flips at once, while deactivation
    /// of the GameObject waits for the fade-out to end.
    /// </summary>
    public class TouchInputPanel : MonoBehaviour
    {
        [SerializeField] private float _fadeInTime = 0f;
        [SerializeField] private float _fadeOutTime = 0f;
        [SerializeField] private CanvasGroup _canvasGroup;
        [SerializeField] private CanvasGroupFader _canvasGroupFader;

        [System.NonSerialized] private bool _isEnabled = false;

        public bool IsEnabled
        {
            get => _isEnabled;
            set
            {
                if (value) SetEnabled(); else SetDisabled();
            }
        }

        private void SetEnabled()
        {
            _isEnabled = true;
            gameObject.SetActive(true);
            _canvasGroup.interactable = true;
            CancelInvoke("TurnOffInternal");
            // A zero fade-in time sets the alpha to fully visible at once, ending any fade-out
            // still running so it cannot take the alpha back down.
            if (_fadeInTime > 0f) _canvasGroupFader.initialiseFader(0f, _fadeInTime, 0f, 1f, null);
            else if (_canvasGroupFader != null) _canvasGroupFader.initialiseFader(0f, 0f, 1f, 1f, null);
            else _canvasGroup.alpha = 1f;
        }

        private void SetDisabled()
        {
            _isEnabled = false;
            // Input is cut off at once, before the fade-out ends, so a fading panel cannot be
            // pressed.
            _canvasGroup.interactable = false;
            if (_fadeOutTime > 0f)
            {
                _canvasGroupFader.initialiseFader(0f, _fadeOutTime, 1f, 0f, null);
                // Enabling again within _fadeOutTime cancels this Invoke, so the object stays
                // active.
                Invoke("TurnOffInternal", _fadeOutTime);
            }
            else
            {
                TurnOffInternal();
            }
        }

        private void TurnOffInternal()
        {
            // Guards against the object being destroyed before the delayed call fires.
            if (gameObject)
            {
                gameObject.SetActive(false);
            }
        }
    }
}
