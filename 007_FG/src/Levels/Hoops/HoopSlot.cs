using FG.Common;
using FG.Common.CMS;
using Rennelor;
using Rennelor.Tools.Utils;
using UnityEngine;

namespace Levels.Hoops
{
    /// <summary>
    /// Used on empty GameObjects to mark a part of the level where hoops may spawn (can spawn any hoop type), or
    /// specifically a hoop of a certain configured type.
    /// </summary>
    public class HoopSlot : MonoBehaviour
    {
        /// <summary>
        /// Any slots let the spawner choose Normal or Gold by weight.
        /// </summary>
        public enum HoopType
        {
            Normal, // regular hoops where you add to the score
            Gold,   // give a bigger score and have special visual effects on captures
            Any,    //in this case it will pick from either Normal or Gold with some weighting
        }

        // Hoop Slots are tagged with the possible hoop types it can spawn
        [SerializeField] public HoopType PossibleHoopType;
        

        // A reference to the hoop that should spawn at this slot
        public COMMON_Hoop Hoop;
        public bool IsReserved = false;
        /// <summary>
        /// A slot with a reserved flag counts as occupied even before its hoop exists, which keeps
        /// two spawns from picking it.
        /// </summary>
        public bool IsEmpty => Hoop == null && !IsReserved;
    }
}
