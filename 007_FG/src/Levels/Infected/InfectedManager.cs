using Events;
using FG.Common;
using Levels.Tag;
using MIVAREX.Utility;
using UnityEngine;

// ReSharper disable once CheckNamespace
namespace Levels.Infected
{

    /// <summary>
    /// Infection tag mode: a tag passes the accessory on, so the infected group grows rather than
    /// the tag changing hands.
    /// </summary>
    public class InfectedManager : TagManager
    {
        public override void ExecuteTag(FallGuysCharacterController victim, FallGuysCharacterController recipient)
        {
            GDbg.assert(victim != null, "victim was null, should be FallGuysCharacterController");
            GDbg.assert(recipient != null, "recipient was null, should be FallGuysCharacterController");
            Debug.Log($"[TagManager] Infecting player: {victim}, after being tagged by: {recipient}");

            // The victim gets the score value of the tagger's current tag accessory.
            var scoreValue = recipient.ActiveTagAccessory.ScoreValue;
            EnableAccessory(victim, scoreValue);

            // The ragdoll and the caught analytics run only on the victim's own machine.
            if (victim.IsLocalPlayer)
            {
                victim.InitiateUnpinnedRagdollTaskLocalPlayerOnly();

                CatapultAnalytics.RoundStatusEvent.TrackEvent(CatapultAnalytics.RoundStatusEvent.Update.infected_caught,
                    victim.TeamID);
            }

            if (recipient.IsLocalPlayer)
            {
                CatapultAnalytics.RoundStatusEvent.TrackEvent(CatapultAnalytics.RoundStatusEvent.Update.infected_given,
                    recipient.TeamID);
                
                // Don't record Infections on a game server that is holding a match
                if (!GameState.IsGameServer)
                {
                    Broadcaster.Instance.Broadcast(new LocalPlayerInfectedTotalEvent());
                }
            }

            FallGuysCharacterControllerInput.RequestVibration(victim, 1f);
            FallGuysCharacterControllerInput.RequestVibration(recipient, 1f);
        }

        public override TagAccessory.AccessoryType AccessoryType()
        {
            return Levels.Tag.TagAccessory.AccessoryType.Infected;
        }

        public override void OnAccessoryEnabledDuringGamePlay(FallGuysCharacterController fgcc)
        {
            // no need to contest for this session
        }

        public override void OnAccessoryDisabledDuringGamePlay(FallGuysCharacterController fgcc)
        {
            // no need to contest for this session
        }
    }
}
