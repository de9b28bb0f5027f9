/*
 * Turns a maze door into either a breakable door or a solid one, and plays its break-apart
 * sequence. The grid sets IsBreakable and then, through the segment, calls InitComponents, which
 * removes the components of the variant not in use. OnDoorBreak starts every piece vanishing and
 * schedules one sound. A debug broadcast destroys every door that receives it.
 */
using System.Collections;
using System.Collections.Generic;
using Events;
using FGDebug;
using Levels.DoorDash;
using Rennelor.Tools.Utils;
using MIVAREX.Utility;
using UnityEngine;

namespace Levels.CrownMaze
{
    public class CrownMazeDoor : MonoBehaviour
    {
        /// <summary>
        /// Set by the grid before InitComponents runs; its value decides which variant's components
        /// survive.
        /// </summary>
        public bool IsBreakable { get; set; }

        [ReadOnly][SerializeField] private RealDoorController _realDoorController;
        [SerializeField][ReadOnly] private List<Rigidbody> _doorPieceRigidbodies;
        [SerializeField][ReadOnly] private List<VanishingDoorPiece> _crownMazeDoorPieces;
        [ReadOnly][SerializeField]private FakeDoorCollisionVFX _fakeDoorCollisionVfx;
        [SerializeField] private float _doorPieceVanishTime;

        private EventSystem.Handle _debugDestroyAllCrownMazeDoors;

        private void Awake()
        {
            _debugDestroyAllCrownMazeDoors = Broadcaster.Instance.Register<GlobalDebug.DebugDestroyAllCrownMazeDoors>(DestroyDoor);
        }

        private void OnDisable()
        {
            Broadcaster.Instance?.Deregister(_debugDestroyAllCrownMazeDoors);
        }

        /// <summary>
        /// A breakable door loses its fake-collision effect, and a solid one loses its real
        /// controller and every piece Rigidbody. Call this only once IsBreakable is final, because
        /// destroyed components are not restored.
        /// </summary>
        public void InitComponents()
        {
            if (IsBreakable)
            {
                Destroy(_fakeDoorCollisionVfx);
            }
            else
            {
                Destroy(_realDoorController);
                foreach (var rb in _doorPieceRigidbodies)
                {
                    Destroy(rb);
                }
            }
        }

        public void OnDoorBreak()
        {
            // The delay comes from the first piece only; with no pieces it stays null and no sound
            // is scheduled.
            float? particlePlayDelay = null;
            foreach(VanishingDoorPiece doorPiece in _crownMazeDoorPieces)
            {
                if (particlePlayDelay == null)
                    particlePlayDelay = doorPiece.ParticlePlayDelay;

                doorPiece.StartVanishSequence(_doorPieceVanishTime);
            }

            if (particlePlayDelay != null)
                StartCoroutine(PlayEndParticleSfx(particlePlayDelay.Value));
        }

        private void DestroyDoor(GlobalDebug.DebugDestroyAllCrownMazeDoors evt)
        {
            Destroy(gameObject);
        }

        IEnumerator PlayEndParticleSfx(float vanishTime)
        {
            // Receives the first piece's particle delay, waits that long, then plays the vanish
            // sound at the door's position.
            yield return CoroutineUtils.WaitForSeconds.Get(vanishTime);
            AudioManager.PlayOneShot(AudioManager.EventMasterData.FakeDoorVanish, transform.position);
        }

        public void OnDrawGizmosSelected()
        {
            Gizmos.color = IsBreakable ? Color.green : Color.red;
            Gizmos.DrawSphere(transform.position, 1f);
        }
    }
}
