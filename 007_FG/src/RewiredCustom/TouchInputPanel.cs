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
            // A zero fade-in time skips the fader, so the alpha stays at whatever it was last set
            // to.
            if (_fadeInTime > 0f) _canvasGroupFader.initialiseFader(0f, _fadeInTime, 0f, 1f, null);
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
                // Enabling again within _fadeOutTime does not cancel this Invoke, so the pending
                // call still deactivates the object.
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
