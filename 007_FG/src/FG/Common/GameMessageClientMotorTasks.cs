/*
 * Concrete motor tasks message tagged with GMT_CLIENT_MOTORTASKS; its CopyFrom passes straight
 * through to the base snapshot copy.
 */
using MIVAREX.Utility;
using UnityEngine.Networking;

namespace FG.Common
{
    public class GameMessageClientMotorTasks : GameMessageMotorTasks, ICopyable<GameMessageClientMotorTasks>
    {
        public GameMessageClientMotorTasks() : base(EnumGameMessageType.GMT_CLIENT_MOTORTASKS)
        {
        }

        public void CopyFrom(GameMessageClientMotorTasks original)
        {
            base.CopyFrom(original);
        }
    }
}
