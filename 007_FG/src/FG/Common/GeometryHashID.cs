/*
 * Holds a serialized geometry hash and registers it with the game state view, mapping the id to
 * this GameObject.
 */
using UnityEngine;
using Unity.Collections;

namespace FG.Common
{
    public abstract class GeometryHashID : MonoBehaviour
    {
        public uint HashID { get => _hashID; }

        [ReadOnly]
        [UnityEngine.Serialization.FormerlySerializedAs("HashID")]
        [SerializeField]
        private uint _hashID = 0;

        private void Awake()
        {
            // A hash of zero counts as unset and is not registered on Awake.
            if (HashID != 0u)
                RegisterGeometryHashIDIfValid();
        }

        private void RegisterGeometryHashIDIfValid()
        {
            if (gameObject != null && GameStateView.Instance != null)
            {
                GameStateView.Instance.RegisterGeometryHashID(HashID, gameObject);
            }
        }

        /// <summary>
        /// Changes the value without registering it; SetHashIDAndRegister also tells the view.
        /// </summary>
        public void SetHashID(uint hashID)
        {
            _hashID = hashID;
        }
        
        public void SetHashIDAndRegister(uint hashID)
        {
            _hashID = hashID;
            RegisterGeometryHashIDIfValid();
        }
    }
}
