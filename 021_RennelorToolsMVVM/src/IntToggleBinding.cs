/*
 * Shows its game object only when the bound integer equals the set value, or only when it differs
 * if inverted; SetActive is skipped when the state already matches.
 */
using UnityEngine;

namespace Rennelor.Tools.MVVM
{
    public class IntToggleBinding : PropertyBinding<int>
    {
        [SerializeField]
        private int _intToggle;

        [SerializeField]
        private bool _inverted;

        protected override void HandleChanged(int value)
        {
            bool active = value == _intToggle;
            active = _inverted ? !active : active;

            if (active == gameObject.activeSelf)
            {
                return;
            }

            gameObject.SetActive(active);
        }
    }
}
