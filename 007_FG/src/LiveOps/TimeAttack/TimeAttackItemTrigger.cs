/*
 * Server-side trigger volume for one time attack item. When a player object enters, it records the
 * player, has the owning zone fire the trigger for this index, and broadcasts a
 * TimeAttackItemTriggeredEvent carrying the item's value.
 */
using FG.Common;
using FG.Common.CMS;
using Levels;
using MIVAREX.Utility;
using System.Collections.Generic;
using UnityEngine;
using Events;

namespace LiveOps.TimeAttack
{
    public class TimeAttackItemTrigger : COMMON_TriggerVolume
    {
        public TimeAttackItem TimeAttackItem => _timeAttackItem;
        public TimeAttackItemZone TimeAttackItemZone { get; private set; }
        public int Idx { get; private set; }

        [SerializeField] TimeAttackItem _timeAttackItem = null;

        /// <summary>
        /// Players who have already fired this trigger; a player fires it at most once until
        /// ResetTriggerForPlayer removes them.
        /// </summary>
        private readonly HashSet<MIVAREXNetID> _triggeredPlayers = new HashSet<MIVAREXNetID>();

        public void Init(TimeAttackItemZone timeAttackItemZone, int idx)
        {
            TimeAttackItemZone = timeAttackItemZone;
            Idx = idx;
        }

        public void ResetTriggerForPlayer(MIVAREXNetID netId)
        {
            if (_triggeredPlayers.Contains(netId) == true)
            {
                _triggeredPlayers.Remove(netId);
            }
        }

        protected override void OnEnterSensor(SensorData sensorData)
        {
            if (GameState.IsGameServer == true)
            {
                // Entry is ignored until Init has set the zone, and also for objects not flagged
                // IsFallGuy and for players already in the set.
                if (TimeAttackItemZone != null && sensorData.netObject != null && sensorData.netObject.IsFallGuy == true && !_triggeredPlayers.Contains(sensorData.netObject.NetID))
                {
                    var go = sensorData.netObject.CachedGameObject;
                    if (go != null)
                    {
                        _triggeredPlayers.Add(sensorData.netObject.NetID);
                        // idx is this trigger's Idx from Init, which InvokeTrigger uses to index
                        // the zone's TimeAttackItems.
                        TimeAttackItemZone.DoTrigger(Idx, sensorData.netObject);

                        if (_timeAttackItem != null)
                        {
                            Broadcaster.Instance.Broadcast(new TimeAttackItemTriggeredEvent(sensorData.netObject.NetID, _timeAttackItem.Value));
                        }
                    }
                }
            }
        }
    }
}
