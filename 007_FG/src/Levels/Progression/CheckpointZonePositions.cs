/*
 * Checkpoint zone that respawns objects at one of a set of hand-placed locator transforms. Players
 * and non-players both get a locator chosen uniformly at random, each call independent of the
 * last. Players may also take that locator's rotation. If no locators are assigned, the zone's own
 * transform is used instead.
 */
using FG.Common;
using UnityEngine;

namespace Levels.Progression
{
    [RequireComponent(typeof(Collider))]
    public class CheckpointZonePositions : CheckpointZone
    {
        /// <summary>
        /// When false, players face the zone's rotation, whatever the chosen locator's facing.
        /// </summary>
        [SerializeField] private bool _spawnWithLocatorRotation = false;
        [SerializeField] private Transform[] _locators = null;
        public Transform[] Locators { set => _locators = value; }

        public override void GetNextSpawnPositionAndRotation(out Vector3 position, out Quaternion rotation)
        {
            var loc = GetRandomTransform();
            position = loc.position;
            rotation = _spawnWithLocatorRotation ? loc.rotation : CachedTransform.rotation;
        }
        public override Vector3 GetNextNonPlayerPosition()
        {
            var loc = GetRandomTransform();
            return loc.position;
        }

        /// <summary>
        /// Random.Range with int bounds excludes the upper one, so three locators give an index of
        /// 0, 1 or 2. A null or empty array falls back to the zone's own transform.
        /// </summary>
        private Transform GetRandomTransform()
        {
            if (_locators != null && _locators.Length > 0)
            {
                int locIndex = Random.Range(0, _locators.Length);
                LogDebug($"[{nameof(CheckpointZonePositions)}] Getting random position {locIndex} from {_locators.Length} locators from {name}");
                return _locators[locIndex];
            }
            else
            {
                LogDebug($"[{nameof(CheckpointZonePositions)}] Getting transform position from " + name);
                return CachedTransform;
            }
        }

        /// <summary>
        /// Runs only outside play mode, and flags just a null array; an empty array is allowed
        /// because it falls back to the zone's transform.
        /// </summary>
        private void OnValidate()
        {
            if(!Application.isPlaying)
            {
                if (_locators == null)
                {
                    Debug.LogError(GetType().Name + " " + name + ", has invalid list of locators.");
                }
            }
        }

        private void OnDrawGizmos()
        {
            Gizmos.color = Color.yellow;
            Gizmos.DrawWireSphere(CachedTransform.position, 1f);
            //Debug text to see which zone corresponds to which trigger
            Color textColor = Color.black;
            GizmosUtils.DrawText(GUI.skin, GetType().Name, CachedTransform.position, textColor);
        }
    }
}
