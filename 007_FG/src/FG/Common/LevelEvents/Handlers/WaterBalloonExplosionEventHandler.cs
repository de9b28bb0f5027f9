/*
 * Sends water-balloon explosions, with position, HTML colour string and an ignore-local-player
 * flag, to every peer, where they become definition data and are executed at this handler's
 * definition index.
 */
using System;
using FG.Common.LevelEvents.Definitions;
using static FG.Common.Network.RMIBehaviourManager;

namespace FG.Common.LevelEvents.Handlers
{
    public class WaterBalloonExplosionEventHandler : ExplosionEventHandler
    {
        public WaterBalloonExplosionEventHandler()
        {
            SetSingletonID(RMISingletonID.WaterBalloonExplosionEventRMI);
        }
        protected override void RegisterRemoteMethods()
        {
            // Five parameters that must match HandleLevelEvent in order and type.
            _handleLevelEventIndex = RegisterRemoteMethod("HandleLevelEvent", typeof(Action<float, float, float, string, bool>));
        }

        public override void SendLevelEvent(LevelEventHandlerData data)
        {
            if (data is not WaterBalloonExplosionEventHandlerData wbeData)
                return;

            // Unlike the blast-ball handler, this invokes with no server or editor check.
            InvokeMethodEverywhere(_handleLevelEventIndex, wbeData.Position.x, wbeData.Position.y, wbeData.Position.z, 
                wbeData.Color, wbeData.IgnoreLocalPlayer);
        }

        private void HandleLevelEvent(float x, float y, float z, string color, bool ignoreLocalPlayer)
        {
            var data = new WaterBalloonExplosionEventDefinitionData
            {
                GameState = GameState,
                Position = new UnityEngine.Vector3(x, y, z),
                HTMLColor = color,
                IgnoreLocalPlayer = ignoreLocalPlayer,
            };

            LevelEventManager.Instance?.ExecuteEvent(DefinitionIndex, data);
        }
    }

    public class WaterBalloonExplosionEventHandlerData : LevelEventHandlerData
    {
        public UnityEngine.Vector3 Position { get; set; }
        public string Color { get; set; }
        public bool IgnoreLocalPlayer { get; set; }
    }
}
