/*
 * Sends a plain explosion position to every peer. On each one, HandleLevelEvent turns the three
 * floats back into ExplosionEventDefinitionData and executes the paired definition.
 */
using System;
using FG.Common.LevelEvents.Definitions;
using static FG.Common.Network.RMIBehaviourManager;

namespace FG.Common.LevelEvents.Handlers
{
    public class ExplosionEventHandler : LevelEventHandler
    {
        protected override void RegisterRemoteMethods()
        {
            // The Action signature registered here must match the private HandleLevelEvent that
            // the remote call reaches by name.
            _handleLevelEventIndex = RegisterRemoteMethod("HandleLevelEvent", typeof(Action<float, float, float>));
        }

        public override void SendLevelEvent(LevelEventHandlerData data)
        {
            if (data is not ExplosionEventHandlerData ebData)
                return;

            // This base version performs no server or editor check before invoking.
            InvokeMethodEverywhere(_handleLevelEventIndex, ebData.Position.x, ebData.Position.y, ebData.Position.z);
        }

        private void HandleLevelEvent(float x, float y, float z)
        {
            var data = new ExplosionEventDefinitionData
            {
                GameState = GameState,
                Position = new UnityEngine.Vector3(x, y, z)
            };

            LevelEventManager.Instance?.ExecuteEvent(DefinitionIndex, data);
        }
    }

    public class ExplosionEventHandlerData : LevelEventHandlerData
    {
        public UnityEngine.Vector3 Position { get; set; }
    }
}
