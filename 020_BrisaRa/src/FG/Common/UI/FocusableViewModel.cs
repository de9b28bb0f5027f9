/*
 * Forwards per-frame input updates to a view's input components only while the view is on top.
 * Awake collects three kinds of input components from this object and its descendants, then
 * initialises the menu handlers. The search stops at any child that has its own
 * FocusableViewModel, so nested views keep their components to themselves. OnGainFocus and
 * OnLoseFocus toggle IsViewOnTop, which gates Update, and losing focus also notifies each
 * UIButtonSolo. The Add and Remove methods let components join or leave after Awake, and
 * duplicates are ignored.
 */
using System.Collections.Generic;
using Rennelor.Tools.MVVM;
using UnityEngine;
using MIVAREX.Utility;
using BrisaRa.UI;

namespace FG.Common.UI
{
    // Represents a view model that should automatically raise a property changed event when the IsViewOnTop property has changed.
    public class FocusableViewModel : ViewModel
    {
        private bool _isInFocus = false;

        public bool IsViewOnTop
        {
            get { return _isInFocus; }

            set
            {
                _isInFocus = value;
                // Raises the change on every set, even when the value is unchanged.
                RaisePropertyChanged(nameof(IsViewOnTop), _isInFocus);
            }
        }

        private List<global::UI.OnInputKeyActionBase> _inputListeners = new List<global::UI.OnInputKeyActionBase>();
        private List<UIButtonSolo> _newInputListeners = new List<UIButtonSolo>();
        private List<global::MenuInputHandler> _inputHandlers = new List<global::MenuInputHandler>();

        protected virtual void Awake()
        {
            global::UI.OnInputKeyActionBase inputKeyAction = GetComponent<global::UI.OnInputKeyActionBase>();

            if (inputKeyAction != null)
            {
                _inputListeners.Add(inputKeyAction);
            }

            // The search starts at the direct children, so this object's own component comes only
            // from the single GetComponent call above.
            FindComponentsInChildren<global::UI.OnInputKeyActionBase>(ref _inputListeners, transform);

            UIButtonSolo inputKeyAction2 = GetComponent<UIButtonSolo>();

            if (inputKeyAction2 != null)
            {
                _newInputListeners.Add(inputKeyAction2);
            }

            FindComponentsInChildren<UIButtonSolo>(ref _newInputListeners, transform);

            global::MenuInputHandler inputHandler = GetComponent<global::MenuInputHandler>();

            if (inputHandler != null)
            {
                _inputHandlers.Add(inputHandler);
            }

            FindComponentsInChildren<global::MenuInputHandler>(ref _inputHandlers, transform);

            // Handlers found in Awake are initialised here, and handlers added later are
            // initialised in AddInputHandler, so each registered handler is initialised once.
            for (var i = 0; i < _inputHandlers.Count; i++)
            {
                _inputHandlers[i].Initialise();
            }
        }

        public void AddInputKeyAction(global::UI.OnInputKeyActionBase inputKeyAction)
        {
            if (_inputListeners.Contains(inputKeyAction)) return;

            _inputListeners.Add(inputKeyAction);
        }

        public void RemoveInputKeyAction(global::UI.OnInputKeyActionBase inputKeyAction)
        {
            _inputListeners.Remove(inputKeyAction);
        }

        public void AddUIButton(UIButtonSolo button)
        {
            if (_newInputListeners.Contains(button)) return;

            _newInputListeners.Add(button);
        }

        public void RemoveUIButton(UIButtonSolo button)
        {
            _newInputListeners.Remove(button);
        }

        public void AddInputHandler(global::MenuInputHandler handler)
        {
            if (_inputHandlers.Contains(handler)) return;

            _inputHandlers.Add(handler);
            handler.Initialise();
        }

        public void RemoveInputHandler(global::MenuInputHandler handler)
        {
            if (!_inputHandlers.Contains(handler) ) return;
            _inputHandlers.Remove(handler);
        }

        /// <summary>
        /// Walks the hierarchy depth-first. A child that carries a FocusableViewModel is skipped
        /// together with its whole subtree, so a nested view's buttons are driven only by that
        /// nested view. The parameter hides the component's own transform property.
        /// </summary>
        private void FindComponentsInChildren<T>(ref List<T> list, Transform transform) where T : Component
        {
            int children = transform.childCount;

            for (int i = 0; i < children; i++)
            {
                Transform child = transform.GetChild(i);
                FocusableViewModel component;
                if (!child.TryGetComponent(out component))
                {
                    T[] components = child.GetComponents<T>();
                    list.AddRange(components);
                    FindComponentsInChildren(ref list, child);
                }
            }
        }

        public virtual void OnGainFocus()
        {
            IsViewOnTop = true;
        }

        public virtual void OnLoseFocus()
        {
            IsViewOnTop = false;

            // Only the UIButtonSolo list is told about the focus loss; the other two lists simply
            // stop receiving updates.
            for (int i = 0; i < _newInputListeners.Count; i++)
            {
                _newInputListeners[i].OnLoseFocus();
            }
        }

        protected virtual void Update()
        {
            if (!IsViewOnTop) return;

            InFocusUpdate();
        }

        /// <summary>
        /// Runs each frame while on top, in a fixed order: old-style listeners, then buttons, then
        /// menu handlers.
        /// </summary>
        protected virtual void InFocusUpdate()
        {
            for (var i = 0; i < _inputListeners.Count; i++)
            {
                // Old-style listeners may be destroyed while still registered, hence the
                // null check.
                if (_inputListeners[i] != null) _inputListeners[i].InFocusUpdate();
            }

            for (var i = 0; i < _newInputListeners.Count; i++)
            {
                _newInputListeners[i].InFocusUpdate();
            }

            for (int i = 0; i < _inputHandlers.Count; i++)
            {
                _inputHandlers[i].InFocusUpdate();
            }
        }
    }
}
