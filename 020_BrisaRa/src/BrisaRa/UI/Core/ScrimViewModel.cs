/*
 * A screen view model that forwards pointer clicks to a single stored callback.
 */
using System;
using UnityEngine.EventSystems;

namespace BrisaRa.UI.Core
{
    public class ScrimViewModel : ScreenViewModel, IPointerClickHandler
    {
        private Action _callback;
        /// <summary>
        /// Each call replaces the earlier callback; a click made before any callback is set does
        /// nothing.
        /// </summary>
        public void SetOnClickCallback(Action callback)
        {
            _callback = callback;
        }

        public void OnPointerClick(PointerEventData pointerEventData) 
        {
            _callback?.Invoke();
        }
    }
}
