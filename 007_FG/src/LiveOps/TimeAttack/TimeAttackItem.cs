/*
 * Defines two event payloads and the behaviour for one collectable time attack item. Init must run
 * first: it caches the child VFX, asks the manager for the item's value by difficulty, hands the
 * zone and index to the trigger, and shows the item. DoTrigger only acts while the control object
 * is active. It plays the collect VFX, hides the trigger object, plays optional audio and
 * broadcasts a local collected event. ResetItem brings the control and trigger objects back and
 * respawns the VFX. Every VFX, control object and trigger access is null-checked, so an unassigned
 * reference turns that step into a no-op.
 */
using FG.Common;
using FG.Common.CMS;
using Levels.ScoreZone;
using UnityEngine;

namespace LiveOps.TimeAttack
{
    /// <summary>
    /// Broadcast by DoTrigger when this client collects an item; the zone id and difficulty
    /// identify which item was taken.
    /// </summary>
    public struct TimeAttackLocalItemCollectedEvent : global::Events.IEvent
    {
        public string Name { get; private set; }
        public Sprite Icon { get; private set; }
        public string ZoneId { get; private set; }
        public TimeAttackDifficulty Difficulty { get; private set; }

        public TimeAttackLocalItemCollectedEvent(string name, Sprite icon, string zoneId, TimeAttackDifficulty difficulty)
        {
            Name = name;
            Icon = icon;
            ZoneId = zoneId;
            Difficulty = difficulty;
        }
    }

    /// <summary>
    /// Pairs a network id with an item value.
    /// </summary>
    public struct TimeAttackItemTriggeredEvent : global::Events.IEvent
    {
        public MIVAREXNetID NetId { get; private set; }
        public int Value { get; private set; }

        public TimeAttackItemTriggeredEvent(MIVAREXNetID netId, int value)
        {
            NetId = netId;
            Value = value;
        }
    }

    public class TimeAttackItem : MonoBehaviour
    {
        /// <summary>
        /// Visible part of the item; DoTrigger uses its active state to decide whether the item can
        /// still be collected.
        /// </summary>
        [SerializeField]
        private GameObject _controlObject;
        [SerializeField]
        private TimeAttackItemTrigger _timeAttackItemTrigger;
        /// <summary>
        /// Selects which schema value the item is worth and is reported in the collected event.
        /// </summary>
        [SerializeField]
        private TimeAttackDifficulty _timeAttackDifficulty;
        [SerializeField]
        private float _rumbleStrength;
        /// <summary>
        /// Played at the item's position on collection; an empty string means no sound.
        /// </summary>
        [SerializeField]
        [AudioEventAttribute]
        private string _audioOnCollect;
        [SerializeField]
        private GameObject _debugObject;
        /// <summary>
        /// Assigned in Init, so VFX helpers called before Init do nothing.
        /// </summary>
        private ICollectableVFX _vfx;

        public TimeAttackItemTrigger GetTimeAttackItemTrigger => _timeAttackItemTrigger;
        public TimeAttackItemManager TimeAttackItemManager { get; private set; }
        public TimeAttackItemZone TimeAttackItemZone { get; private set; }
        public string ZoneId { get; private set; }
        /// <summary>
        /// Position within the zone, passed to the trigger along with the zone.
        /// </summary>
        public int Idx { get; private set; }
        /// <summary>
        /// Stays 0 when Init gets a null manager; the manager itself also yields 0 without a schema
        /// or configured value.
        /// </summary>
        public int Value { get; private set; }

        /// <summary>
        /// Ends with EnableItem, so a freshly initialised item is visible with its VFX spawned.
        /// </summary>
        public void Init(TimeAttackItemManager timeAttackItemManager, TimeAttackItemZone timeAttackItemZone, string zoneId, int idx)
        {
            TimeAttackItemManager = timeAttackItemManager;
            TimeAttackItemZone = timeAttackItemZone;
            ZoneId = zoneId;
            Idx = idx;

            // Searches this object and its active children; a null result is tolerated by every
            // VFX helper.
            _vfx = GetComponentInChildren<ICollectableVFX>();
            if (TimeAttackItemManager != null)
            {
                Value = TimeAttackItemManager.GetItemValue(_timeAttackDifficulty);
            }

            if (_timeAttackItemTrigger != null)
            {
                _timeAttackItemTrigger.Init(TimeAttackItemZone, Idx);
            }

            EnableItem();
        }

        public void EnableItem()
        {
            ToggleControlObject(true);
            SpawnVFX();
        }

        public void DisableItem()
        {
            ToggleControlObject(false);
            HideVFX();
        }

        /// <summary>
        /// Unlike EnableItem this also reactivates the trigger object that DoTrigger switched off,
        /// and it hides the VFX before spawning so Spawn always follows Hide.
        /// </summary>
        public void ResetItem()
        {
            ToggleControlObject(true);
            ToggleTriggerObject(true);
            HideVFX();
            SpawnVFX();
        }

        public void DoTrigger()
        {
            if (_controlObject != null && _controlObject.activeSelf) // if we are the active one, show vfx and audio off
            {
                PlayVFX();
                PlayRumble();
                // Deactivates the trigger's GameObject; only ResetItem switches it back on.
                ToggleTriggerObject(false);

                if(!string.IsNullOrEmpty(_audioOnCollect))
                    AudioManager.PlayOneShot(_audioOnCollect, transform.position);

                // Zone id and difficulty let listeners attribute the collection to a zone and
                // score band.
                global::Events.Broadcaster.Instance.Broadcast(new TimeAttackLocalItemCollectedEvent("TEMP", null, ZoneId, _timeAttackDifficulty));
            }
        }

        /// <summary>
        /// Forwards the player's network id to the trigger; does nothing when no trigger is
        /// assigned.
        /// </summary>
        public void ResetTriggerForPlayer(MIVAREXNetID netId)
        {
            if (_timeAttackItemTrigger != null)
            {
                _timeAttackItemTrigger.ResetTriggerForPlayer(netId);
            }
        }

        private void SpawnVFX()
        {
            if (_vfx != null)
            {
                _vfx.Spawn();
            }
        }

        private void HideVFX()
        {
            if (_vfx != null)
            {
                _vfx.Hide();
            }
        }

        private void PlayVFX()
        {
            if (_vfx != null)
            {
                _vfx.Collect();
            }
        }

        private void PlayRumble()
        {
        }

        private void ToggleControlObject(bool activeState)
        {
            if (_controlObject != null)
            {
                _controlObject.SetActive(activeState);
            }
        }

        private void ToggleTriggerObject(bool activeState)
        {
            // Checks the trigger's GameObject as well before toggling it.
            if (_timeAttackItemTrigger != null && _timeAttackItemTrigger.gameObject != null)
            {
                _timeAttackItemTrigger.gameObject.SetActive(activeState);
            }
        }
    }
}
