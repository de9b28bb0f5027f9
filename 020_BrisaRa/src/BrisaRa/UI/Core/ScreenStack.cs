/*
 * Keeps the ordered list of screens under one UI stack, where the last entry is the active screen
 * and the list order is meant to match the sibling order of the screens' transforms under this
 * object. Push parents a screen and appends it, while the removal paths unparent screens without
 * destroying them. PurgeAllScreensOfType is the only path here that also destroys them. Reordering
 * and removal end with TryUpdateInputHandler, which raises a focus event for the new top screen's
 * input handler. A screen flagged CacheDontDestroyOnPop is only toggled into its cached state by
 * RemoveScreen and keeps its place in the list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using MIVAREX.Utility;
using System.Linq;
using Events;

namespace BrisaRa.UI.Core
{
    // A generic stack for ScreenViewModels.
    // Base usage:
    //      ScreenStack.Push to add a screen to the stack, it will also set its parent.
    //      ScreenStack.RemoveScreen to remove a specified screen from the stack.
    public class ScreenStack : MonoBehaviour
    {
        /// <summary>
        /// Ordered bottom to top, so GetActiveScreen and Pop both work on the last element.
        /// </summary>
        List<ScreenViewModel> _stack = new List<ScreenViewModel>(InitialCapacity);
        const int InitialCapacity = 5;
        /// <summary>
        /// Only used to name this stack in the RemoveScreen error message.
        /// </summary>
        ScreenStackType _type = ScreenStackType.Default;

        // Properties
        public List<ScreenViewModel> AllScreens { get { return _stack; } }
        public bool IsEmpty { get { return _stack.Count == 0; } }

        // Setup
        public void Init(ScreenStackType type)
        {
            _type = type;
        }

        public ScreenViewModel GetActiveScreen()
        {
            if (_stack.Count > 0)
            {
                int index = _stack.Count - 1;
                return _stack[index];
            }

            return null;
        }

        public T GetScreen<T>(bool ignoreIfBeingRemoved = false) where T : ScreenViewModel
        {
            Type targetType = typeof(T);
            // Matches the exact runtime type, so a subclass of T is not found, and returns the
            // first match from the bottom; with ignoreIfBeingRemoved true, screens already fading
            // out are skipped.
            return _stack.Find(x => x.GetType() == targetType && (!ignoreIfBeingRemoved || !x.IsBeingRemoved)) as T;
        }

        /// <summary>
        /// Gets all the instances of screens of a type
        /// </summary>
        /// <typeparam name="T">Type of screen</typeparam>
        /// <returns> All screens found</returns>
        public IEnumerable<T> GetScreens<T>() where T : ScreenViewModel
        {
            Type targetType = typeof(T);
            return _stack.FindAll(x => x.GetType() == targetType).Cast<T>();
        }

        public bool HasScreen<T>() where T : ScreenViewModel
        {
            // Screens that are fading out still count here.
            var screen = GetScreen<T>(false);
            return screen != null;
        }

        public bool Push<T>(T screen, bool worldPositionStays = false) where T : ScreenViewModel
        {
            // Without a RectTransform the screen is neither parented nor added, and false is
            // returned.
            var rectTransform = screen.GetComponent<RectTransform>();
            if (rectTransform != null)
            {
                rectTransform.SetParent(base.gameObject.transform, worldPositionStays);
                // Appending makes the new screen the active one; Push itself raises no input focus
                // event.
                _stack.Add(screen);
                return true;
            }
            else
            {
                Debug.LogError(string.Format("<color=cyan>UIScreenStack.Push: Failed to push '{0}'. Screen doesn't have a 'RectTransform'.</color>", typeof(T)));
            }

            return false;
        }

        public bool Pop()
        {
            if (_stack.Count > 0)
            {
                int index = _stack.Count - 1;
                // The popped screen is unparented but not destroyed; an empty stack gives false.
                return RemoveScreenAtIndex(index);
            }

            return false;
        }

        public bool RemoveScreen<T>(T screen) where T : ScreenViewModel
        {
            // Compares by reference, so only this exact instance is found.
            var foundScreen = _stack.Find(x => x == screen);
            if (foundScreen != null)
            {
                // If the View has been marked to be cached (by flagging CacheDontDestroyOnPop as true), we simply
                // set the view to inactive, we don't remove the screen from the stack nor do anything expensive like
                // removing it from the hierarchy.
                if (screen.MetaData.CacheDontDestroyOnPop)
                {
                    // A cached screen stays in the list at its position, so GetActiveScreen can
                    // still return it.
                    screen.ToggleScreenFromCache(false);
                    return true;
                }

                int index = _stack.IndexOf(screen);
                // True is returned once the screen was found, whatever RemoveScreenAtIndex
                // reports.
                RemoveScreenAtIndex(index);
                return true;
            }
            else
            {
                Debug.LogError(string.Format("<color=cyan>UIScreenStack.RemoveScreen: Could not find screen of type '{0}' in the stack '{1}'.</color>", typeof(T), _type));
            }

            return false;
        }

        // Remove and destroy all screens of the given type
        public bool PurgeAllScreensOfType(Type screenType)
        {
            // The matches are copied into a separate list so the stack can be changed while they
            // are walked.
            List<ScreenViewModel> screenList = _stack.Where(sc => sc.GetType() == screenType).ToList();
            if(screenList.IsNullOrEmpty())
            {
                return false;
            }
            foreach (ScreenViewModel screen in screenList)
            {
                // The index is looked up again for each screen because earlier removals shift
                // later positions down.
                int index = _stack.IndexOf(screen);
                RemoveScreenAtIndex(index);
                // Stops the screen's pending fade callbacks, which are keyed by its hash code,
                // before the object is destroyed.
                screen.KillTweens();
                screen.IsBeingRemoved = true;
                if(screen != null)
                {
                    UnityEngine.Object.Destroy(screen.gameObject);
                }
            }
            return true;
        }

        public void RemoveAllScreens()
        {
            // Only list entries are dropped: screens are not unparented or destroyed and no input
            // focus event is raised. Kept screens stay in their relative order.
            _stack.RemoveAll(screen => !screen.MetaData.KeepInStackDuringRemoveAll);
        }

        public bool BringToFront<T>() where T : ScreenViewModel
        {
            var screen = GetScreen<T>(false);
            // Screens that are fading out are left where they are.
            if(screen != null && screen.IsBeingRemoved == false)
            {
                BringToFront(screen); 
                return true;
            } 
            return false;
        }

        public void BringToFront(ScreenViewModel screen)
        {
            _stack.RemoveAt(_stack.IndexOf(screen));
            _stack.Add(screen);
            // Moving the transform to the last sibling keeps the draw order in step with the new
            // list order.
            screen.transform.SetAsLastSibling();
            TryUpdateInputHandler();
        }

        public bool PushBack<T>() where T : ScreenViewModel
        {
            var screen = GetScreen<T>(false);
            if (screen != null && screen.IsBeingRemoved == false)
            {
                int index = _stack.IndexOf(screen);
                // Swaps with the entry below. For the bottom screen the target index is -1, so the
                // swap fails and false is returned. Example: [A,B,C] with C pushed back gives
                // [A,C,B], and C's sibling index becomes 1.
                if (SwapScreens(index, index - 1))
                {
                    screen.transform.SetSiblingIndex(index - 1);
                    return true;
                }
            }
            return false;
        }

        bool SwapScreens(int lhs, int rhs)
        {
            if (lhs >= 0 && lhs < _stack.Count && rhs >= 0 && rhs < _stack.Count)
            {
                var temp = _stack[rhs];
                _stack[rhs] = _stack[lhs];
                _stack[lhs] = temp;
                return true;
            }
            return false;
        }

        // Private Helper Functions
        bool RemoveScreenAtIndex(int index)
        {
            if (index >= 0 && index < _stack.Count)
            {
                var screen = _stack[index];
                // When the screen is null or has no RectTransform, it stays in the list and false
                // is returned.
                if (RemoveScreenFromHierarchy(screen))
                {
                    _stack.RemoveAt(index);
                    // Removal can expose a new top screen, whose input handler is then focused.
                    TryUpdateInputHandler();
                    return true;
                }
            }

            return false;
        }

        bool RemoveScreenFromHierarchy(ScreenViewModel screen)
        {
            if (screen != null)
            {
                var rectTransform = screen.GetComponent<RectTransform>();
                if (rectTransform != null)
                {
                    rectTransform.SetParent(null);
                    return true;
                }
            }

            return false;
        }
        
        public void TryUpdateInputHandler()
        {
            var screen = GetActiveScreen();
            // Nothing is raised for an empty stack or for a top screen whose handler type is None,
            // so the current input focus stays as it is.
            if (screen?.MetaData?.InputHandlerType is { } newInputHandlerType && newInputHandlerType != InputHandlersManager.InputHandlerType.None)
            {
                ((EventSystem)Broadcaster.Instance).RaiseEvent<InputHandlersManager.FocusInputHandlerEvent>(new InputHandlersManager.FocusInputHandlerEvent(screen.MetaData.InputHandlerType));
            }
        }
    }
}
