/*
 * Networks blast-ball explosions. The server broadcasts the position and a unique id, while the
 * level editor handles the explosion locally. HandleLevelEvent rebuilds the definition data and
 * executes it through LevelEventManager at this handler's DefinitionIndex.
 */
using System;
using FG.Common.LevelEvents.Definitions;
using static FG.Common.Network.RMIBehaviourManager;
using MIVAREX.Utility;
using FG.Common.Fraggle;

namespace FG.Common.LevelEvents.Handlers
{
    public class BlastBallExplosionEventHandler : ExplosionEventHandler
    {
        public BlastBallExplosionEventHandler()
        {
            SetSingletonID(RMISingletonID.BlastBallExplosionEventRMI);
        }

        protected override void RegisterRemoteMethods()
        {
            // The registered Action type must match HandleLevelEvent's parameters, which is why
            // the position is sent as three floats.
            _handleLevelEventIndex =
                RegisterRemoteMethod("HandleLevelEvent", typeof(Action<float, float, float, string>));
        }

        public override void SendLevelEvent(LevelEventHandlerData data)
        {
            if (data is not BlastBallExplosionEventHandlerData ebData)
                return;

            // Any other client sends nothing.
            if (GameState.IsGameServer)
            {
                InvokeMethodEverywhere(_handleLevelEventIndex,
                    ebData.Position.x, ebData.Position.y, ebData.Position.z, ebData.UniqueID);
            }
            else if (FraggleCommonManager.HasInstance && FraggleCommonManager.Instance.IsInLevelEditor)
            {
                //In the level editor, handle the event locally
                HandleLevelEvent(ebData.Position.x, ebData.Position.y, ebData.Position.z, ebData.UniqueID);
            }
        }

        private void HandleLevelEvent(float x, float y, float z, string uniqueId)
        {
            var data = new BlastBallExplosionEventDefinitionData
            {
                GameState = GameState,
                Position = new UnityEngine.Vector3(x, y, z),
                UniqueId = uniqueId
            };

            // DefinitionIndex is the slot LevelEventManager gave this handler in Awake.
            LevelEventManager.Instance?.ExecuteEvent(DefinitionIndex, data);
        }

    }

    public class BlastBallExplosionEventHandlerData : LevelEventHandlerData
    {
        public UnityEngine.Vector3 Position { get; set; }
        public string UniqueID { get; set; }
    }
}
