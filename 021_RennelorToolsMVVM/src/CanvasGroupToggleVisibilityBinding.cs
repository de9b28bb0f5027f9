/*
 * Shows or hides a CanvasGroup from a bool view-model value, optionally inverted. Hiding sets
 * alpha to 0 and turns off raycast blocking and interactivity, first remembering those two flags.
 * Showing sets alpha to 1, restores any remembered flags, then forgets them so the next hide takes
 * a fresh snapshot.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Reflection;

namespace Rennelor.Tools.MVVM
{
    [RequireComponent(typeof(CanvasGroup))]
    public class CanvasGroupToggleVisibilityBinding : PropertyToPropertyBinding
    {
        [SerializeField]
        private bool _invertValue;

        private CanvasGroup _canvasGroup;

        /// <summary>
        /// Nullable so that null means no snapshot is held; set on hide and cleared on show.
        /// </summary>
        private bool? _wasBlockingRaycasts;
        private bool? _wasInteractable;

        protected override ViewModel.PropertyChangedHandler GeneratePropertyChangedHandler (ViewModel sourceViewModel, PropertyInfo sourcePropertyInfo)
        {
            // Falls back to the CanvasGroup on this GameObject when the destination is empty or of
            // another type; the handler relies on _canvasGroup being set here.
            if (_destination.instance == null || !(_destination.instance is CanvasGroup))
            {
                _destination.instance = GetComponent<CanvasGroup>();
            }

            _canvasGroup = _destination.instance as CanvasGroup;
            return HandleToggleChanged;
        }

        private void HandleToggleChanged(object val)
        {
            // Values that are not bool, including null, are ignored and leave the group as it is.
            if (val is bool) 
            {
                bool visible = (bool) val;
                if (_invertValue) visible = !visible;
                if(!visible)
                {
                    // Only the first hide in a row takes a snapshot, so later hides keep the
                    // values from before the group was hidden.
                    if (_wasBlockingRaycasts == null) _wasBlockingRaycasts = _canvasGroup.blocksRaycasts;
                    if (_wasInteractable == null) _wasInteractable = _canvasGroup.interactable;

                    _canvasGroup.alpha = 0;
                    _canvasGroup.blocksRaycasts = false;
                    _canvasGroup.interactable = false;
                }
                else
                {
                    _canvasGroup.alpha = 1;                    

                    if(_wasBlockingRaycasts != null)
                    {
                        _canvasGroup.blocksRaycasts = (bool)_wasBlockingRaycasts;
                        _wasBlockingRaycasts = null;
                    }

                    if(_wasInteractable != null)
                    {
                        _canvasGroup.interactable = (bool)_wasInteractable;
                        _wasInteractable = null;
                    }
                }
            }
        }
    }
}
