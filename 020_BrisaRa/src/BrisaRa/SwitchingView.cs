/*
 * Shows one GameObject from _views at a time and reports each switch to onSwitchedView listeners.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

namespace BrisaRa
{
    public class SwitchingView : MonoBehaviour
    {
        public event SwitchedView onSwitchedView;

        public delegate void SwitchedView(int index);

        public GameObject[] _views;
        protected int _activeIndex = 0;
        protected int _previousIndex = 0;

        /// <summary>
        /// Returns null for an index outside the array or a null entry. Callers use ?. so such
        /// indices simply show nothing.
        /// </summary>
        protected GameObject Active => _activeIndex >= 0 && _activeIndex < _views.Length && _views[_activeIndex] != null ? _views[_activeIndex] : null;

        protected virtual void OnEnable()
        {
            // Every view except the one at _activeIndex is deactivated; null entries are skipped.
            for (int i = 0; i < _views.Length; ++i)
                _views[i]?.SetActive(i == _activeIndex);
        }

        protected void InvokeOnSwitchView(int index)
        {
            onSwitchedView?.Invoke(index);
        }

        public virtual void SwitchView(int index)
        {
            // Switching to the current index does nothing and raises no event.
            if (index == _activeIndex)
                return;

            Active?.SetActive(false);

            _previousIndex = _activeIndex;
            _activeIndex = index;

            // Listeners run after the old view is hidden but before the new one is activated.
            InvokeOnSwitchView(index);

            Active?.SetActive(true);
        }
    }
}
