/*
 * Tail tag mode: a tag moves the tail from the victim to the recipient and swaps their score
 * values. It also records analytics, broadcasts an event, ragdolls the local victim, and plays VFX
 * and vibration on the local client when a tail is gained or lost. ExecuteTag rejects a transfer
 * when the recipient already holds a tail or the victim holds none. It then disables the victim
 * before enabling the recipient, and both steps reach the hooks below through the base class
 * during play.
 */
using MIVAREX.Utility;
using UnityEngine;
using FG.Common;
using FG;

using Events;

namespace Levels.Tag
{
    public class TailTagManager : TagManager
    {
        const float TailGainedVFXPositionOffset = 1.2f;

        private bool _playVfx = false;

        public override void Init(MIVAREXNetObjectManager netObjectManager, EntityVsGroupManager entityVsGroupManager, GameRules gameRules, CommonConfig commonConfig)
        {
            base.Init(netObjectManager, entityVsGroupManager, gameRules, commonConfig);
            // Set once at Init, so VFX play only on a local game client.
            _playVfx = GameState.IsLocalGameClient;
        }

        #region TagManager

        public override void ExecuteTag(FallGuysCharacterController victim, FallGuysCharacterController recipient)
        {
            GDbg.assert(victim != null, $"victim was null, should be {typeof( FallGuysCharacterController).Name}");
            GDbg.assert(recipient != null, $"recipient was null, should be {typeof( FallGuysCharacterController).Name}");

            // Keeps one tail per transfer: a recipient that already has a tail, or a victim
            // without one, returns with nothing changed.
            if (recipient.ActiveTagAccessory.AccessoryEnabled || !victim.ActiveTagAccessory.AccessoryEnabled)
            {
                GDbg.DebugLogWarning($"[TailTagManager] We are trying to give a tail to a player that already has one, or take a tail from one who does not have one. This is not allowed.");
                return;
            }

            GDbg.DebugLog($"[{nameof(TailTagManager)}] Swapping tail from {victim} to {recipient}");

            TagAccessory oldTailTagAccessory = victim.ActiveTagAccessory;
            TagAccessory newTailTagAccessory = recipient.ActiveTagAccessory;
            
            if(victim.IsLocalPlayer == true)
            {
                CatapultAnalytics.RoundStatusEvent.TrackEvent(CatapultAnalytics.RoundStatusEvent.Update.tail_lost, victim.TeamID);
            }
            
            if(recipient.IsLocalPlayer == true)
            {
                CatapultAnalytics.RoundStatusEvent.TrackEvent(CatapultAnalytics.RoundStatusEvent.Update.tail_won, recipient.TeamID);

                // Only a non-server instance broadcasts the steal event.
                if(GameState.IsGameServer == false)
                {
                    Broadcaster.Instance.Broadcast( new LocalPlayerTailStolenTotalEvent() );
                }
            }

            // Both scores are read before the Disable and Enable calls overwrite ScoreValue. For
            // example, victim 5 and recipient 2 leave the victim with 2 and the recipient with 5.
            int victimScoreValue = oldTailTagAccessory.ScoreValue;
            int recipientScoreValue = newTailTagAccessory.ScoreValue;
                
            DisableAccessory(victim, recipientScoreValue);
            EnableAccessory(recipient, victimScoreValue);

            if(victim.IsLocalPlayer)
            {
                victim.InitiateUnpinnedRagdollTaskLocalPlayerOnly();
            }
        }

        public override TagAccessory.AccessoryType AccessoryType()
        {
            return TagAccessory.AccessoryType.TailTag;
        }

        public override void OnAccessoryEnabledDuringGamePlay(FallGuysCharacterController fgcc)
        {
            // Returns unless this is a local game client; _playVfx was set from the same check at
            // Init.
            if (!GameState.IsLocalGameClient)
                return;

            if (_playVfx)
            {
                // The gain effect is played at 1.2 units up, with the character's cached transform
                // passed to the pool call.
                Singleton<ObjectPoolManager>.Instance.PlayOneShotAndReturn(_vfx.TailTagCostumeChangeVFXPoolData.PoolPrefab,
                    TailGainedVFXPositionOffset * Vector3.up, Quaternion.identity, fgcc.CachedTransform);
            }

            FallGuysCharacterControllerInput.RequestVibration(fgcc, 1f);
        }

        public override void OnAccessoryDisabledDuringGamePlay(FallGuysCharacterController fgcc)
        {
            if (!GameState.IsLocalGameClient)
                return;

            if (_playVfx)
            {
                // The loss effect uses a zero offset, unlike the gain effect.
                Singleton<ObjectPoolManager>.Instance.PlayOneShotAndReturn(_vfx.TailGrabbedVFXPoolData.PoolPrefab,
                    Vector3.zero, Quaternion.identity, fgcc.CachedTransform);
            }

            FallGuysCharacterControllerInput.RequestVibration(fgcc, 1f);
        }

        #endregion
    }
}
