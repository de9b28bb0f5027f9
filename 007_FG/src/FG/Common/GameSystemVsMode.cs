/*
 * A game system whose scene-unique ID is its serialized InstanceId, read and written directly.
 */
using FG.Common.Network;
using MIVAREX.Utility;
using UnityEngine;

namespace FG.Common
{
    public abstract class GameSystemVsMode : GameSystem, IUniqueSceneIdComponent
    {
        [ReadOnly]
        public uint InstanceId;

        public uint UniqueId { get => InstanceId; set => InstanceId = value; }
    }
}
