/*
 * Maps serialized zone ids to zone components and brings them up from a spawn schema. Init looks
 * each id up in the schema and initialises the matching zones, passing itself so their items can
 * ask for values. A null schema or empty zone list instead clears LocalPlayer and the schema and
 * deactivates the assigned zone objects. A hide event, registered in Awake and deregistered in
 * OnDestroy, deactivates zones only while a schema is set. Item values and difficulty thresholds
 * both come from the schema's Easy, Medium and Hard values.
 */
using FG.Common.CMS;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace LiveOps.TimeAttack
{
    /// <summary>
    /// Pairs a zone id, looked up in the spawn schema, with its zone component and the groups
    /// handed to that zone's Init.
    /// </summary>
    [Serializable]
    public class TimeAttackItemZoneMapping
    {
        public string ZoneId;
        public TimeAttackItemZone Zone;
        public TimeAttackItemGroupMapping[] Groups;
    }

    /// <summary>
    /// Names a group object by id; zones receive these through their mapping.
    /// </summary>
    [Serializable]
    public class TimeAttackItemGroupMapping
    {
        public string GroupId;
        public GameObject Group;
    }

    public class TimeAttackItemManager : MonoBehaviour
    {
        [SerializeField]
        private TimeAttackItemZoneMapping[] _timeAttackItemZones;

        /// <summary>
        /// Keeps every registration made in Awake so OnDestroy can deregister each one.
        /// </summary>
        private LinkedList<global::Events.EventSystem.Handle> _broadcastHandles;

        public TimeAttackItemZoneMapping[] TimeAttackItemZones => _timeAttackItemZones;
        /// <summary>
        /// Set from outside; Init clears it when time attack runs without a schema.
        /// </summary>
        public FG.Common.MIVAREXNetObject LocalPlayer { get; set; }
        /// <summary>
        /// Null until Init; GetItemValue returns 0 and the hide event is ignored while it is null.
        /// </summary>
        public TimeAttackSpawnSchema TimeAttackSpawnSchema { get; private set; }

        private void Awake()
        {
            _broadcastHandles = new LinkedList<global::Events.EventSystem.Handle>();
            // Registered in Awake, so the event can arrive before Init sets a schema; the handler
            // checks for that.
            _broadcastHandles.AddLast(global::Events.Broadcaster.Instance.Register<TimeAttackItemsHideEvent>(OnTimeAttackItemsHideEvent));
        }

        private void OnDestroy()
        {
            foreach (global::Events.EventSystem.Handle handle in _broadcastHandles)
            {
                global::Events.Broadcaster.Instance.Deregister(handle);
            }

            _broadcastHandles.Clear();
        }

        /// <summary>
        /// Call after Awake. Zones whose id the schema lacks, or whose Zone is unassigned, are left
        /// as they are rather than hidden.
        /// </summary>
        public void Init(TimeAttackSpawnSchema timeAttackSpawnSchema)
        {
            TimeAttackSpawnSchema = timeAttackSpawnSchema;

            if (TimeAttackSpawnSchema != null && !TimeAttackItemZones.IsNullOrEmpty())
            {
                for (int i = 0; i < TimeAttackItemZones.Length; i++)
                {
                    TimeAttackZone timeAttackZoneData;
                    if (timeAttackSpawnSchema.TryGetZoneDataById(TimeAttackItemZones[i].ZoneId, out timeAttackZoneData))
                    {
                        if (TimeAttackItemZones[i].Zone != null)
                        {
                            TimeAttackItemZones[i].Zone.Init(this, timeAttackZoneData, TimeAttackItemZones[i]);
                        }
                    }
                }
            }
            else
            {
                // Without a schema time attack is off: forget the player and schema, then hide
                // every assigned zone.
                LocalPlayer = null;
                TimeAttackSpawnSchema = null;
                for (int i = 0; i < TimeAttackItemZones.Length; i++)
                {
                    if (TimeAttackItemZones[i].Zone != null && TimeAttackItemZones[i].Zone.gameObject != null)
                    {
                        TimeAttackItemZones[i].Zone.gameObject.SetActive(false);
                    }
                }
            }
        }

        /// <summary>
        /// For each assigned zone, resets items first and then item triggers for the player's net
        /// id; playerObj is dereferenced inside the loop, so it must not be null.
        /// </summary>
        public void TryResetPlayerItems(FG.Common.MIVAREXNetObject playerObj)
        {
            if (!TimeAttackItemZones.IsNullOrEmpty())
            {
                for (int i = 0; i < TimeAttackItemZones.Length; i++)
                {
                    if (TimeAttackItemZones[i].Zone != null)
                    {
                        TimeAttackItemZones[i].Zone.DoResetItems(playerObj.NetID);
                        TimeAttackItemZones[i].Zone.ResetItemTriggers(playerObj.NetID);
                    }
                }
            }
        }

        /// <summary>
        /// Maps a difficulty to its schema value, truncated toward zero by the int cast, so a
        /// MediumValue of 2.9 gives 2. Returns 0 with no schema, an unset value or any other
        /// difficulty.
        /// </summary>
        public int GetItemValue(TimeAttackDifficulty difficulty)
        {
            int result = 0;
            if (TimeAttackSpawnSchema != null)
            {
                switch (difficulty)
                {
                    case TimeAttackDifficulty.Easy:
                        result = TimeAttackSpawnSchema.EasyValue != null ? (int)TimeAttackSpawnSchema.EasyValue.Value : 0;
                        break;
                    case TimeAttackDifficulty.Medium:
                        result = TimeAttackSpawnSchema.MediumValue != null ? (int)TimeAttackSpawnSchema.MediumValue.Value : 0;
                        break;
                    case TimeAttackDifficulty.Hard:
                        result = TimeAttackSpawnSchema.HardValue != null ? (int)TimeAttackSpawnSchema.HardValue.Value : 0;
                        break;
                    default:
                        break;
                }
            }

            return result;
        }

        /// <summary>
        /// Reverse of GetItemValue, testing thresholds from the highest down: with Medium 10 and
        /// Hard 20, a value of 15 gives Medium and 25 gives Hard. Anything below Medium, or with
        /// those thresholds unset, falls through to Easy.
        /// </summary>
        public TimeAttackDifficulty GetItemDifficulty(float value)
        {
            TimeAttackDifficulty result = TimeAttackDifficulty.Easy;
            if (TimeAttackSpawnSchema.HardValue != null && value >= TimeAttackSpawnSchema.HardValue.Value)
            {
                result = TimeAttackDifficulty.Hard;
            }
            else if (TimeAttackSpawnSchema.MediumValue != null && value >= TimeAttackSpawnSchema.MediumValue.Value)
            {
                result = TimeAttackDifficulty.Medium;
            }
            else if(TimeAttackSpawnSchema.EasyValue != null)
            {
                result = TimeAttackDifficulty.Easy;
            }

            return result;
        }

        /// <summary>
        /// Only acts while a schema is set; without one Init has already hidden the zones.
        /// </summary>
        private void OnTimeAttackItemsHideEvent(TimeAttackItemsHideEvent evt)
        {
            if (TimeAttackSpawnSchema != null && !TimeAttackItemZones.IsNullOrEmpty())
            {
                for (int i = 0; i < TimeAttackItemZones.Length; i++)
                {
                    if (TimeAttackItemZones[i].Zone != null && TimeAttackItemZones[i].Zone.gameObject != null)
                    {
                        TimeAttackItemZones[i].Zone.gameObject.SetActive(false);
                    }
                }
            }
        }
    }
}
