/*
 * Hides and restores the UI by switching the enabled flag on canvases. Each Toggle flips between
 * two states: entering Disabled collects every enabled canvas that is not under the object named
 * by _srDebuggerName, disables them and remembers them; the next Toggle re-enables only that
 * remembered set. Canvases created or disabled in between are left as they are.
 */
using System.Linq;
using Rennelor.Tools.Utils;
using UnityEngine;
using MIVAREX.Utility;

namespace FGDebug
{
    /// <summary>
    /// Toggle the UI on and off.
    /// </summary>
    public class UIToggler
    {
        private const string _srDebuggerName = "SRDebugger";

        private enum CanvasState
        {
            Default,
            Disabled
        }

        private CanvasState _canvasState = CanvasState.Default;
        private Canvas[] _disabledCanvases = null;

        public void Toggle()
        {
            _canvasState = _canvasState == UIToggler.CanvasState.Default
                ? UIToggler.CanvasState.Disabled
                : UIToggler.CanvasState.Default;

            if (_canvasState == UIToggler.CanvasState.Disabled)
            {
                // Returns only canvases on active objects, so canvases on inactive objects are
                // neither disabled nor remembered.
                _disabledCanvases = Object.FindObjectsOfType<Canvas>();
                var debuggerObject = GameObject.Find(_srDebuggerName)?.transform;

                _disabledCanvases = _disabledCanvases
                    .Where(c => c.enabled && (debuggerObject == null || !c.transform.IsChildOf(debuggerObject)))
                    .ToArray();

                foreach (Canvas canvas in _disabledCanvases)
                {
                    canvas.enabled = false;
                }
            }
            else
            {
                // Unity's overloaded null check is true for destroyed canvases, so they are
                // skipped.
                foreach (Canvas canvas in _disabledCanvases)
                {
                    if (canvas != null)
                    {
                        canvas.enabled = true;
                    } 
                }
            }
        }
    }
}
