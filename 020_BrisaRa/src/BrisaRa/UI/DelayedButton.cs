using UnityEngine;
using UnityEngine.UI;

namespace BrisaRa
{
    /// <summary>
    /// A button whose acceptance may have to wait: WaitingAnimationEnabled says whether it shows its waiting
    /// animation while what it accepts is pending; ResetElements puts the button back as it started.
    /// </summary>
    public class DelayedButton : Button
    {
        [SerializeField] private GameObject _waitingAnimation = null;

        public bool WaitingAnimationEnabled { get; set; }

        public void ResetElements()
        {
            if (_waitingAnimation != null)
            {
                _waitingAnimation.SetActive(false);
            }
            interactable = true;
        }
    }
}
