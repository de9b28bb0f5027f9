namespace FG.Common
{
    using UnityEngine;
    using UnityEngine.Events;

    /// <summary>
    /// Simple helper allowing code to register a post spawn listener
    /// for a NetObject in the scene.
    /// </summary>
    /// <remarks>Because of the way OnSpawn() has been implemented,
    /// this is necessary to reliably insert post-spawn functionality
    /// for prefab objects</remarks>
    public class PostSpawnListenerGeneric : MonoBehaviour, IPostSpawnListener
    {
        public void OnSpawnFinished(MIVAREXNetObject netObject)
        {
            // The event is optional in the inspector, and the net object argument is not passed on
            // to it.
            _onPostSpawn?.Invoke();
        }

        #region Data Members

        [SerializeField] private UnityEvent _onPostSpawn;

        #endregion
    }
}
