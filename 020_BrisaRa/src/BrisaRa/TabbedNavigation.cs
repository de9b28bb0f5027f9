/*
 * Uses a row of UI toggles as tabs and drives a SwitchingView from them. The Rewired previous/next
 * buttons and horizontal swipes call SetTabSelected, which wraps the index and turns that toggle
 * on. Any change to a toggle reaches HandleToggled, which switches the view. During a switch every
 * toggle is non-interactable and the static IsInTransition is true. The TransitionManager end
 * event turns them back on.
 */
using Events;
using FG.Common;
using BrisaRa.CatapultServices;
using BrisaRa.UI.Core;
using Ibuprogames.CameraTransitionsAsset;
using Rewired;
using UnityEngine;
using UnityEngine.UI;

namespace BrisaRa
{
    public class TabbedNavigation : MonoBehaviour
    {
        private const int PreviousTabAction = 9;
        private const int NextTabAction = 10;

        [SerializeField] private Toggle[] _toggles;
        [SerializeField] private SwitchingView _switchingView;
        [SerializeField] private GameObject _disableInputImage;
        public int ActiveIndex { get; private set; }
        private Toggle Active => _toggles[ActiveIndex];

        private Player _rewiredPlayer;

        /// <summary>
        /// Static, so it is shared by every instance; it always holds the inverse of the last
        /// SetInteractable call.
        /// </summary>
        public static bool IsInTransition = false;

        void Start()
        {
            _rewiredPlayer = ReInput.players.GetPlayer(0);
            int index = 0;
            foreach (var toggle in _toggles)
            {
                // Each listener gets its own copy of the index. Capturing index itself would give
                // every listener its final value.
                int localIndex = index++;
                toggle.onValueChanged.AddListener((bool on) => HandleToggled(on, localIndex));
            }
        }

        private void OnSwipe(SwipeData swipeData)
        {
            // Swipes that start below y = 300 are ignored.
            if(swipeData.StartPosition.y < 300) // Invalid swipe
            {
                return;
            } 

            // A left swipe moves to the next tab and a right swipe to the previous one;
            // SetTabSelected wraps both ends.
            if(swipeData.Direction == SwipeDirection.Left)
            {
                SetTabSelected(ActiveIndex + 1);
            }
            else if(swipeData.Direction == SwipeDirection.Right)
            {
                SetTabSelected(ActiveIndex - 1);
            }
        }

        private void OnEnable()
        {
            SetInteractable(true);
            // Toggles disabled by HandleToggled become usable again only when this end event fires
            // while the component is enabled.
            TransitionManager.Instance.EndEvent += SwitchViewAtEnd;
            Broadcaster.Instance.Register<ActiveTopBarInputBlocker>(OnDisableInput);

            SwipeDetector.OnSwipe += OnSwipe;
        }

        private void OnDisable()
        {
            TransitionManager.Instance.EndEvent -= SwitchViewAtEnd;
            Broadcaster.Instance.Deregister<ActiveTopBarInputBlocker>(OnDisableInput);

            SwipeDetector.OnSwipe -= OnSwipe;
        }

        private void OnDisableInput(ActiveTopBarInputBlocker data)
        {
            _disableInputImage.SetActive(data.Active);
        }

        private void SwitchViewAtEnd()
        {
            SetInteractable(true);
        }

        private void Update()
        {
            // Tab buttons are ignored while the main menu is in a blocking transition.
            if (MainMenuViewModel.IsInBlockingTransition())
                return;

            if (_rewiredPlayer.GetButtonDown(PreviousTabAction))
            {
                SetTabSelected(ActiveIndex - 1);
            }
            else if (_rewiredPlayer.GetButtonDown(NextTabAction))
            {
                SetTabSelected(ActiveIndex + 1);
            }
        }

        public void ResetTabSelected()
        {
            for (int i = 0; i < _toggles.Length; ++i)
            {
                _toggles[i].interactable = true;
                _toggles[i].isOn = false;
            }
        }

        public void SetTabSelected(int index)
        {
            index = WrapIndex(index);

            // A non-interactable toggle is skipped, so tab input during a switch is dropped.
            if (_toggles[index].interactable)
            {
                _toggles[index].isOn = true;
            }
        }

        private int WrapIndex(int index)
        {
            if (_toggles == null || _toggles.Length == 0)
            {
                return 0;
            }

            else if (index < 0)
            {
                // For example, with 4 toggles an index of -1 becomes |4 - 1| = 3, the last tab.
                return Mathf.Abs(_toggles.Length - Mathf.Abs(index));
            }

            // For example, with 4 toggles an index of 4 wraps to 0.
            return index % _toggles.Length;
        }

        private void HandleToggled(bool isOn, int index)
        {
            // A change on the already active tab is ignored, so toggles are not locked without a
            // switch.
            if (index == ActiveIndex) return;
            // Toggles are locked for any change on another tab, including turning off.
            SetInteractable(false);
            if (isOn)
            {
                ActiveIndex = index;
                _switchingView?.SwitchView(ActiveIndex);
            }
        }

        private void SetInteractable(bool isInteractable)
        {
            for (int i = 0; i < _toggles.Length; ++i)
            {
                _toggles[i].interactable = isInteractable;
            }
            IsInTransition = !isInteractable;
        }
    }
}
