/*
 * Each frame, shows an indicator while the touch joystick has a non-zero value and rotates it
 * about Z to point at the stick. Awake hides the indicator first and falls back to a TouchJoystick
 * on the same object when none was assigned. EnableIndicator and DisableIndicator set visibility
 * directly, but when a joystick is present the next Update overrides them.
 */
using Rewired.ComponentControls;
using UnityEngine;

namespace FG.Common
{
    /// <summary>
    /// TouchJoystickDirectionIndicator rotates an indicator so that it points towards the joystick's stick.
    /// The TouchJoystickDirectionIndicator transforms should have the same PIVOT cos the joystick aims in a flat circle, 
    /// hence Z rotation is the only valid rotation to set.
    /// </summary>
    public class TouchJoystickDirectionIndicator : MonoBehaviour
    {
        [SerializeField]
        [Tooltip("Assign an indicator game object, with a pivot centered on the joystick.")]
        private GameObject _indicator = null;

        [Tooltip("The transform component of the joysticks stick, this is what the indicator will point to.")]
        [SerializeField]
        private Transform _stickTransform = null;

        [SerializeField]
        private TouchJoystick _joystick;

        void Awake()
        {
            DisableIndicator();

            if (_joystick == null)
            {
                _joystick = GetComponent<TouchJoystick>();
            }
        }

        void Update()
        {
            UpdateRotationAndVisibility();
        }

        public void UpdateRotationAndVisibility()
        {
            if (_indicator != null && _stickTransform != null)
            {
                if (_joystick != null)
                {
                    // Any non-zero input counts, with no dead zone. Without a joystick, visibility
                    // is left to EnableIndicator and DisableIndicator.
                    var enable = _joystick.GetValue().sqrMagnitude > 0;
                    _indicator.SetActive(enable);
                }

                // activeInHierarchy also requires every parent to be active, so an inactive parent
                // skips the rotation.
                if (_indicator.activeInHierarchy)
                {
                    // The cast to Vector2 drops Z, so only the offset in the screen plane is used.
                    Vector2 dir = _stickTransform.position - _indicator.transform.position;
                    // The angle is measured from straight up. Example: a stick directly to the
                    // right gives dir (1, 0), so Atan2(-1, 0) is -90 degrees, which turns the
                    // indicator's up axis to point right.
                    float angle = Mathf.Atan2(-dir.x, dir.y) * Mathf.Rad2Deg;
                    _indicator.transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
                }
            }
        }

        public void EnableIndicator()
        {
            if (_indicator != null)
            {
                _indicator.SetActive(true);
            }
        }

        public void DisableIndicator()
        {
            if (_indicator != null)
            {
                _indicator.SetActive(false);
            }
        }
    }
}
