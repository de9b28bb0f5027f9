/*
 * Selects its own GameObject in the current EventSystem when a configured trigger fires: on Start,
 * on every OnEnable, or one frame after OnEnable. Each TriggerInfo fires once, unless marked
 * repeatable, and their results are ORed. Awake checks once whether any trigger needs the delayed
 * coroutine, so OnEnable starts it only when needed.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

namespace UI
{
    public class AutoSelect : MonoBehaviour
    {
        [SerializeField]
        private TriggerInfo[] _triggerInfos;

        private bool _hasEnableAtEndOfFrameTrigger;

        private void Awake()
        {
            for (int i = 0; i < _triggerInfos.Length; ++i)
            {
                if (_triggerInfos[i].Event == TriggerInfo.TriggerEvent.Enable_EndOfFrame)
                {
                    _hasEnableAtEndOfFrameTrigger = true;
                    // One delayed trigger is enough to need the coroutine, so the scan stops
                    // there.
                    return;
                }
            }
        }

        private void Start()
        {
            HandleEvent(TriggerInfo.TriggerEvent.Start);
        }

        private void OnEnable()
        {
            HandleEvent(TriggerInfo.TriggerEvent.Enable);
            if (_hasEnableAtEndOfFrameTrigger)
            {
                StartCoroutine(HandleEventAtEndOfFrame(TriggerInfo.TriggerEvent.Enable_EndOfFrame));
            }
        }

        private void HandleEvent(TriggerInfo.TriggerEvent e)
        {
            bool shouldSelect = false;
            for (int i = 0; i < _triggerInfos.Length; ++i)
            {
                // Every trigger is handled, even after one has returned true, so all matching
                // one-shot entries are marked as used in the same pass.
                _triggerInfos[i].HandleEvent(e, out bool shouldTrigger);
                shouldSelect |= shouldTrigger;
            }

            if (shouldSelect && EventSystem.current != null)
            {
                EventSystem.current.SetSelectedGameObject(this.gameObject);
            }
        }

        private IEnumerator HandleEventAtEndOfFrame(TriggerInfo.TriggerEvent e)
        {
            // Yielding null resumes the coroutine on the next frame.
            yield return null;
            HandleEvent(e);
        }

        [System.Serializable]
        private struct TriggerInfo
        {
            public enum TriggerEvent
            {
                Start,
                Enable,
                Enable_EndOfFrame
            }

            public TriggerEvent Event { get { return _event; } }
            [SerializeField] private TriggerEvent _event;

            [SerializeField, Tooltip("Should this happen every time this event occurs (i.e. every Enable)")]
            private bool _repeatable;

            /// <summary>
            /// The struct is changed in place through the array element, so this flag persists
            /// between events. Because it is not serialized, it starts false on each load.
            /// </summary>
            [System.NonSerialized]
            public bool _hasTriggered;

            public void HandleEvent(TriggerEvent e, out bool shouldTrigger)
            {
                shouldTrigger = false;
                if (e == _event)
                {
                    if (!_hasTriggered || _repeatable)
                    {
                        _hasTriggered = true;
                        shouldTrigger = true;
                    }
                }
            }
        }
    }
}
