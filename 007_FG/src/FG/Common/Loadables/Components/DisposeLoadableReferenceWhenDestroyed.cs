/*
 * Unity component that releases a stored loadable reference from the manager when its GameObject
 * is destroyed; it does nothing if no reference was set or the manager no longer exists.
 */
using UnityEngine;

namespace FG.Common.Loadables.Components
{
    public class DisposeLoadableReferenceWhenDestroyed : MonoBehaviour
    {
        private LoadableReference? _reference;

        public void SetReference(LoadableReference reference)
        {
            _reference = reference;
        }

        private void OnDestroy()
        {
            if (_reference.HasValue && LoadableAssetManager.HasInstance)
            {
                LoadableAssetManager.Instance.RemoveLoadableReference(_reference.Value);
            }
        }
    }
}
