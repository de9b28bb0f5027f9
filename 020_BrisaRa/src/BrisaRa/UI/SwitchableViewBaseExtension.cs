using FG.Common.UI;
using UnityEngine;

namespace BrisaRa.UI
{
    /// <summary>
    /// Base of the components that add behaviour to the switchable view on the same object: each
    /// view switch is handed to OnSetView with the new view's index.
    /// </summary>
    [RequireComponent(typeof(SwitchableView))]
    public abstract class SwitchableViewBaseExtension : MonoBehaviour
    {
        protected SwitchableView _switchableView;

        protected virtual void Awake()
        {
            _switchableView = GetComponent<SwitchableView>();
            _switchableView.onSwitchedView += OnSetView;
        }

        protected abstract void OnSetView(int viewIndex);
    }
}
