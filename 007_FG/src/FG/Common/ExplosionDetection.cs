/*
 * Registers its GameObject with the physics manager so that an explosion can call
 * ExplosionDetected, which raises OnExplosionDetected. Registration is skipped, with an error
 * logged, when no event is assigned.
 */
using UnityEngine;
using MIVAREX.Utility;
using UnityEngine.Events;

namespace FG.Common
{
    [RequireComponent(typeof(Collider))]
    public class ExplosionDetection : MonoBehaviour
    {
        public UnityEvent OnExplosionDetected;

        private void Awake()
        {
            if (OnExplosionDetected == null)
            {
                GDbg.DebugLogError($"{GetType()} on gameobject [{name}] has no event assigned.");
                return;
            }

            PhysicsManager.Instance.RegisterExplosionDetection(gameObject, this);
        }

        public void ExplosionDetected()
        {
            OnExplosionDetected?.Invoke();
        }
    }
}
