/*
 * One collectable with a trigger and effects. Spawn shows it. A collect request plays the collect
 * effect and the UnityEvent, but if the item has not spawned yet, the collect is deferred until
 * Spawn runs.
 */
using FG.Common;
using UnityEngine;
using UnityEngine.Serialization;


namespace Levels.ScoreZone
{
    public class SpawnableCollectable : MonoBehaviour
    {
        [SerializeField] private GameObject _triggerObject;
        [SerializeField] private UnityEngine.Events.UnityEvent _onCollect = null;
        [SerializeField] private int _value = 1;
        /// <summary>
        /// Set when a collect arrives before Spawn. It is cleared when the deferred collect runs.
        /// </summary>
        private bool _collectionPending;
        private bool _spawned;
        private ICollectableVFX _vfx;

        public int Value => _value;
        public bool Spawned => _spawned;


        private void Awake()
        {
            // The effect is looked up in Awake, so an ICollectableVFX component must be on this
            // object or a child.
            _vfx = GetComponentInChildren<ICollectableVFX>();
        }

        public void Hide()
        {
            _triggerObject.SetActive(false);
            _vfx.Hide();
        }

        public void Spawn()
        {
            _triggerObject.SetActive(true);
            _vfx.Spawn();
            _spawned = true;
            // _spawned is set first, so a deferred collect runs as soon as the item appears, in
            // the same call.
            CheckForPendingCollect();
        }

        private void CheckForPendingCollect()
        {
            if (_collectionPending) {
                _collectionPending = false;
                Collect();
            }
        }

        private void Collect()
        {
            _triggerObject.SetActive(false);
            _vfx.Collect(); 
            _onCollect?.Invoke();
            // After collection the item counts as not spawned. A later collect request is then
            // held until the next Spawn.
            _spawned = false;
        }

        /// <summary>
        /// Waits until spawned to hide and then plays vfx
        /// </summary>
        public void CollectWhenReady()
        {
            if (_spawned) {
                Collect();
            } else {
                _collectionPending = true;
            }
        }
    }
}
