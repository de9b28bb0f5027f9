/*
 * Networked controller for one time attack zone. Init hides every mapped item group, then waits
 * until the game is counting down. On the server, a weighted random pick chooses one CMS group,
 * and DoToggleGroup sends its name through InvokeMethodEverywhere. InvokeToggleGroup activates the
 * matching group object, gathers its TimeAttackItem children into TimeAttackItems, enables and
 * initialises each one, and deactivates the other groups. Trigger and reset calls carry a player's
 * NetID as a string, and only a non-server client whose local player has that ID acts on them.
 */
using FG.Common;
using FG.Common.Network;
using System.Collections;
using FG.Common.CMS;
using Rennelor.Tools.Utils;

namespace LiveOps.TimeAttack
{
    using UnityEngine;
    using Random = UnityEngine.Random;

    public class TimeAttackItemZone : RMIBehaviour
    {
        public TimeAttackItemManager TimeAttackItemManager { get; private set; }
        public TimeAttackItem[] TimeAttackItems { get; private set; }

        public TimeAttackItemZoneMapping TimeAttackItemZoneMapping { get; private set; }

        /// <summary>
        /// Indices returned by RegisterRemoteMethods and passed to InvokeMethodEverywhere to select
        /// which remote method runs.
        /// </summary>
        public int SpawnActionIdx { get; private set; }
        public int NetworkActionIdx { get; private set; }
        public int SpawnGroupActionIdx { get; private set; }
        public int ResetItemsActionIdx { get; private set; }

        public void Init(TimeAttackItemManager timeAttackItemManager, TimeAttackZone cmsZoneData, TimeAttackItemZoneMapping zoneMapping)
        {
            TimeAttackItemManager = timeAttackItemManager;
            TimeAttackItemZoneMapping = zoneMapping;

            // Groups start hidden so that only the group picked later becomes visible.
            DisableAllGroups();

            StartCoroutine(WaitUntilLevelLoadRoutine(cmsZoneData, zoneMapping));
        }

        private IEnumerator WaitUntilLevelLoadRoutine(TimeAttackZone cmsZoneData, TimeAttackItemZoneMapping zoneMapping)
        {
            // The group choice is deferred until the countdown begins.
            yield return CoroutineUtils.WaitUntil(() => GameState.IsGameCountingDown);
            SetupZone(cmsZoneData, zoneMapping);
        }

        private void SetupZone(TimeAttackZone cmsZoneData, TimeAttackItemZoneMapping zoneMapping)
        {
            if (GameState.IsGameServer == true)
            {
                if (cmsZoneData.Groups.IsNullOrEmpty() == false)
                {
                    // Weighted pick: with weights 1 and 3 the total is 4. A roll of 2.5 leaves the
                    // cursor at 1 after the first group and at 4 after the second, so the second
                    // group is chosen; a roll of exactly 0 picks the first group.
                    var totalWeighting = 0;
                    for (int groupIdx = 0; groupIdx < cmsZoneData.Groups.Length; groupIdx++)
                    {
                        totalWeighting += cmsZoneData.Groups[groupIdx].Weighting;
                    }

                    float diceRoll = Random.Range(0.0f, totalWeighting);

                    float cursor = 0.0f;
                    for (int groupIdx = 0; groupIdx < cmsZoneData.Groups.Length; groupIdx++)
                    {
                        cursor += cmsZoneData.Groups[groupIdx].Weighting;
                        if (cursor >= diceRoll)
                        {
                            // Only the first group whose running total reaches the roll is
                            // considered; if no mapping entry carries its name, nothing is toggled
                            // and all groups stay hidden.
                            if (zoneMapping.Groups != null)
                            {
                                for (int mappingId = 0; mappingId < zoneMapping.Groups.Length; mappingId++)
                                {
                                    if (zoneMapping.Groups[mappingId].GroupId == cmsZoneData.Groups[groupIdx].GroupName)
                                    {
                                        DoToggleGroup(cmsZoneData.Groups[groupIdx].GroupName);
                                    }
                                }
                            }
                            break;
                        }
                    }
                }
            }
        }

        private void DisableAllGroups()
        {
            if (TimeAttackItemZoneMapping != null && TimeAttackItemZoneMapping.Groups != null)
            {
                for (int groupId = 0; groupId < TimeAttackItemZoneMapping.Groups.Length; groupId++)
                {
                    // Mapping entries with no group object are skipped.
                    if (TimeAttackItemZoneMapping.Groups[groupId].Group != null)
                    {
                        TimeAttackItemZoneMapping.Groups[groupId].Group.SetActive(false);
                    }
                }
            }
        }

        public void ResetItemTriggers(MIVAREXNetID netId)
        {
            // TimeAttackItems stays null until InvokeToggleGroup has run, so resets before then do
            // nothing.
            if (TimeAttackItems != null)
            {
                for (int i = 0; i < TimeAttackItems.Length; i++)
                {
                    TimeAttackItems[i].ResetTriggerForPlayer(netId);
                }
            }
        }

        protected override void RegisterRemoteMethods()
        {
            // Each string names one of the Invoke methods below, with a delegate type that matches
            // that method's parameters; renaming a method or changing its parameters means
            // changing its registration here too.
            SpawnActionIdx = RegisterRemoteMethod("InvokeToggleBubble", typeof(System.Action<int, bool>));
            NetworkActionIdx = RegisterRemoteMethod("InvokeTrigger", typeof(System.Action<int, string>));
            SpawnGroupActionIdx = RegisterRemoteMethod("InvokeToggleGroup", typeof(System.Action<string>));
            ResetItemsActionIdx = RegisterRemoteMethod("InvokeResetItems", typeof(System.Action<string>));
        }

        public void DoToggleBubble(int idx, bool enabled)
        {
            InvokeMethodEverywhere(SpawnActionIdx, idx, enabled);
        }

        public void DoTrigger(int idx, MIVAREXNetObject netObj)
        {
            // The NetID travels as a string and is cast back to MIVAREXNetID in InvokeTrigger.
            InvokeMethodEverywhere(NetworkActionIdx, idx, netObj.NetID.ToString());
        }

        public void DoToggleGroup(string str)
        {
            InvokeMethodEverywhere(SpawnGroupActionIdx, str);
        }

        public void DoResetItems(MIVAREXNetID netId)
        {
            InvokeMethodEverywhere(ResetItemsActionIdx, netId.ToString());
        }

        public void InvokeToggleBubble(int idx, bool enabled)
        {
            // Indices at or past the end of TimeAttackItems are ignored.
            if (TimeAttackItems != null && TimeAttackItems.Length > idx)
            {
                TimeAttackItems[idx].gameObject.SetActive(enabled);
            }
        }

        public void InvokeTrigger(int idx, string str)
        {
            // Only a client, not the server, runs the item trigger, and only when its local player
            // has a valid NetID equal to the one sent; every other client ignores the call.
            if (!GameState.IsGameServer && TimeAttackItemManager != null && TimeAttackItemManager.LocalPlayer != null
                && TimeAttackItemManager.LocalPlayer.NetID.IsValid() && TimeAttackItemManager.LocalPlayer.NetID == (MIVAREXNetID)str
                && TimeAttackItems != null && TimeAttackItems.Length > idx)
            {
                TimeAttackItems[idx].DoTrigger();
            }
        }

        public void InvokeToggleGroup(string str)
        {
            if (TimeAttackItemZoneMapping != null && TimeAttackItemZoneMapping.Groups != null)
            {
                for (int i = 0; i < TimeAttackItemZoneMapping.Groups.Length; i++)
                {
                    if (TimeAttackItemZoneMapping.Groups[i].Group != null)
                    {
                        if (TimeAttackItemZoneMapping.Groups[i].GroupId == str)
                        {
                            TimeAttackItemZoneMapping.Groups[i].Group.SetActive(true);
                            // The chosen group's items become the zone's item list, and their
                            // order from GetComponentsInChildren sets the indices used by triggers
                            // and bubble toggles.
                            TimeAttackItems = TimeAttackItemZoneMapping.Groups[i].Group.GetComponentsInChildren<TimeAttackItem>();
                        }
                        else
                        {
                            TimeAttackItemZoneMapping.Groups[i].Group.SetActive(false);
                        }
                    }
                }

                if (TimeAttackItems != null)
                {
                    for (int i = 0; i < TimeAttackItems.Length; i++)
                    {
                        // Each item is shown through the same path as a remote bubble toggle, then
                        // Init passes it the manager, this zone, the zone id and its index.
                        InvokeToggleBubble(i, true);
                        TimeAttackItems[i].Init(TimeAttackItemManager, this, TimeAttackItemZoneMapping?.ZoneId, i);
                    }
                }
            }
        }

        public void InvokeResetItems(string str)
        {
            // Same filter as InvokeTrigger: only the client whose local player matches the sent
            // NetID resets its items.
            if (!GameState.IsGameServer && TimeAttackItemManager != null && TimeAttackItemManager.LocalPlayer != null
                 && TimeAttackItemManager.LocalPlayer.NetID.IsValid() && TimeAttackItemManager.LocalPlayer.NetID == (MIVAREXNetID)str && TimeAttackItems != null)
            {
                for (int i = 0; i < TimeAttackItems.Length; i++)
                {
                    TimeAttackItems[i].ResetItem();
                }
            }
        }
    }
}
