using FG.Common.UI;
using MIVAREX.Utility;
using UnityEngine;

namespace BrisaRa
{
    /// <summary>
    /// Sends the parent's focus changes on to whichever child view the SwitchableView is showing;
    /// at most one child holds focus, and only while the parent does.
    /// </summary>
    public class SwitchableViewFocusHandler : MonoBehaviour
    {
        [SerializeField] SwitchableView _switchableView;
        [SerializeField] FocusableViewModel[] _focusableViewModels;

        int _focusedSwitchableViewIndex = 0;
        bool _isInFocus = false;

        void Awake()
        {
            _switchableView.onSwitchedView += SetFocusOnSwitchableView;
        }

        /// <summary>
        /// Replaces the array, so every view model slot must be set again through SetViewModel.
        /// </summary>
        public void SetSize(int size)
        {
            _focusableViewModels = new FocusableViewModel[size];
        }

        /// <summary>
        /// The index must be within the size set by SetSize, or else the array access throws.
        /// </summary>
        public void SetViewModel(int index, FocusableViewModel viewModel)
        {
            _focusableViewModels[index] = viewModel;
        }

        public void OnParentViewGainedFocus()
        {
            _isInFocus = true;

            // Focus goes to the child last recorded, which may have been switched while the parent
            // had no focus.
            GainFocusOnSwitchableViewModel(_focusedSwitchableViewIndex);
        }

        public void OnParentViewLostFocus()
        {
            _isInFocus = false;

            LoseFocusOnSwitchableViewModel(_focusedSwitchableViewIndex);
        }

        void SetFocusOnSwitchableView(int index)
        {
            // If we'd figured out the focused subview, we don't need to do anything; Return.
            if (index == _focusedSwitchableViewIndex)
            {
                return;
            }

            // If the element was going to gain focus, but we're currently not in focus - Just set the focused subview and return.
            if (_isInFocus == false)
            {
                _focusedSwitchableViewIndex = index;
                return;
            }

            // The parent view is in focus. Move the focus from the old subview to the new one.
            LoseFocusOnSwitchableViewModel(_focusedSwitchableViewIndex);

            // Store off the focused index before we change focus.
            _focusedSwitchableViewIndex = index;

            GainFocusOnSwitchableViewModel(index);
        }

        void GainFocusOnSwitchableViewModel(int index)
        {
            GDbg.assert(_focusableViewModels[index] != null, "[SwitchableViewFocusHandler] Tried to focus a switchable view model that no longer exists.", gameObject);
            _focusableViewModels[index].OnGainFocus();
        }

        void LoseFocusOnSwitchableViewModel(int index)
        {
            GDbg.assert(_focusableViewModels[index] != null, "[SwitchableViewFocusHandler] Tried to unfocus a switchable view model that no longer exists.", gameObject);
            _focusableViewModels[index].OnLoseFocus();
        }

        void ClearFocusableViewModels()
        {
            // Clears the references so destroyed view models are not kept alive through this
            // component.
            System.Array.Clear(_focusableViewModels, 0, _focusableViewModels.Length);
        }

        void OnDestroy()
        {
            _switchableView.onSwitchedView -= SetFocusOnSwitchableView;

            ClearFocusableViewModels();
        }
    }
}
