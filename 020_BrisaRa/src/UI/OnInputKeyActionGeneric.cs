/*
 * Finds the T component on the same GameObject in Awake and disables itself, with an error log, if
 * there is none. InvokeComponent forwards to InvokeComponentImpl only while that component exists.
 */
using MIVAREX.Utility;
using UnityEngine;
#pragma warning disable

namespace UI
{
    public abstract class OnInputKeyActionGeneric<T> : OnInputKeyActionBase where T : Component
    {
        protected T _uiComponent;

        protected override void Awake()
        {
            base.Awake();

            _uiComponent = GetComponent<T>();
            if (_uiComponent == null)
            {
                GDbg.DebugLogError($"{GetType()} named {gameObject.name} is setup incorrectly and has no {typeof(T)}");
                enabled = false;
            }
        }

        protected void OnDestroy()
        {
            // The T component is destroyed together with this one.
            Destroy(_uiComponent);
        }

        protected override void InvokeComponent()
        {
            if (_uiComponent == null)
                return;

            InvokeComponentImpl();
        }

        protected virtual void InvokeComponentImpl()
        {

        }
    }
}
