/*
 * Shows and arms a wall while it moves through a window along world z, checked on every physics
 * step. Awake hides the mesh and turns off the collider. When z first drops to 30 or below, the
 * wall appears, plays its "in" clip and turns the collider on. When z then reaches −15 or below,
 * it plays the "out" clip and schedules the collider off after 2 seconds and the renderer off
 * after 5. Each phase runs once, guarded by the two flags.
 */
using UnityEngine;

namespace Levels.BlockParty
{
    public class BlockPartyTrigger : MonoBehaviour
    {
        private const float _onExit = -15f;
        private const float _onEntry = 30f;
        /// <summary>
        /// Once set, FixedUpdate skips every later check, so the exit sequence and its Invoke calls
        /// cannot repeat.
        /// </summary>
        private bool _hasAnimed = false;
        private bool _hasEntered = false;

        private MeshRenderer _meshRenderer;
        private Animation _animation;
        private Collider _collider;

        private void Awake()
        {
            _meshRenderer = GetComponentInChildren<MeshRenderer>();
            _meshRenderer.enabled = false;
            _animation = GetComponent<Animation>();
            _collider = GetComponentInChildren<Collider>();
            _collider.enabled = false;
        }

        private void FixedUpdate()
        {
            if (
                !_hasAnimed &&
                transform.position.z <= _onEntry
            )
            {
                if (!_hasEntered)
                {
                    _meshRenderer.enabled = true;
                    _animation.Play("ANIM_BlockPartyWall_In");
                    _hasEntered = true;
                    _collider.enabled = true;
                }

                // This runs in the same step as entry. A wall that jumps from above 30 to −15 or
                // below in one step therefore has its "in" clip replaced by "out" straight away.
                if (
                    _hasEntered &&
                    transform.position.z <= _onExit
                )
                {
                    _animation.Play("ANIM_BlockPartyWall_Out");
                    _hasAnimed = true;
                    Invoke("DisableCollider", 2);
                    Invoke("DisableMeshRenderer", 5);
                }
            }
        }

        private void DisableCollider()
        {
            if (_collider != null)
            {
                _collider.enabled = false;
            }
        }

        private void DisableMeshRenderer()
        {
            if (_meshRenderer != null)
            {
                _meshRenderer.enabled = false;
            }
        }
    }
}
