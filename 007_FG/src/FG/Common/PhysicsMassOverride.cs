using UnityEngine;

namespace FG.Common
{
    // Cough cough - AKA RigidbodyMassOverride
    [RequireComponent(typeof(Rigidbody))]
    public class PhysicsMassOverride : MonoBehaviour, IPostSpawnListener
    {
        public float ClientMassOverride = 10.0f;
        // If you wish, you can also override the mass on the server only
        // Make sure to sync this object's rigidbody if you wish to use server mass overrides
        public float ServerMassOverride = -1.0f;

        public void OnSpawnFinished(MIVAREXNetObject netObject)
        {
            UpdateMass(netObject.GameState.IsGameServer);
        }

        void UpdateMass(bool isServer)
        {
            float massOverride = isServer ? ServerMassOverride : ClientMassOverride;
            // Only a positive override is applied; 0 or a negative value keeps the Rigidbody's own
            // mass.
            if (massOverride > 0.0)
            {
                var rigidBody = GetComponent<Rigidbody>();
                MIVAREX.Utility.GDbg.assert(rigidBody != null, "PhysicsMass trying to set mass on object with no rigidbody component");
                rigidBody.mass = massOverride;
            }
        }
    }
}
