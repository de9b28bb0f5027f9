using FG.Common;
using UnityEngine;

namespace Levels.Progression
{
    /// <summary>
    /// Teleports anything with an MIVAREXNetObject (player or NPC) that enter it towards a package of independent bounds.
    /// A radius offset is included on the teleport package as a separate behaviour, since the position calculation is 
    /// pluggable, enabling a single module to be used for multiple types of  randomisation.
    /// A list of teams can also be specified; if set, it will only effect the teams specified
    /// </summary>
    public class COMMON_TeleportVolume : COMMON_TriggerVolume
    {
        [SerializeField] int[] _validPlayerTeamIds;
        [SerializeField] COMMON_TeleportTarget _teleportTarget;

        /// <summary>
        /// Team filter: an empty or null list allows everyone. Objects without a character
        /// controller are never filtered out.
        /// </summary>
        protected override bool CheckIsValid(GameObject other, out MIVAREXNetObject otherNetObject)
        {
            if (!base.CheckIsValid(other, out otherNetObject))
            {
                return false;
            }

            if (_validPlayerTeamIds != null && _validPlayerTeamIds.Length > 0 &&
                otherNetObject.FGCharacterController != null &&
                !System.Linq.Enumerable.Contains(_validPlayerTeamIds, otherNetObject.FGCharacterController.TeamID))
            {
                return false;
            }

            return true;
        }

        protected override void OnEnterSensor(SensorData sensorData)
        {
            MIVAREXNetObject netObject = sensorData.netObject;

            // Frame stamp on the object, so several volumes overlapping in one frame teleport it
            // only once.
            if (netObject.TeleportFrame != Time.frameCount)
            {
                Vector3 position;
                if (sensorData.netObject.FGCharacterController != null)
                {
                    position = _teleportTarget.GetNextPlayerPosition(sensorData.netObject.FGCharacterController);
                }
                else
                {
                    position = _teleportTarget.GetNextNonPlayerPosition();
                }
                Quaternion rotation = _teleportTarget.GetNextRotation();

                // The stamp is set before the teleport so re-entries caused by the move in this
                // frame are ignored.
                netObject.TeleportFrame = Time.frameCount;
                GameStateServerActioner.TeleportNetObject(netObject, position, rotation);
            }
        }
    }
}
