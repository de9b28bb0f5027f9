using System;
using UnityEngine;

namespace BrisaRa
{
    /// <summary>
    /// Set on a victory animation prop: for each squad size the prop supports, the plinths its
    /// squadmates stand on (the winner stands on the screen's own spawn point).
    /// </summary>
    public class WinnerPropConfig : MonoBehaviour
    {
        [Serializable]
        public class SquadLayout
        {
            public uint SquadSize;
            public SquadPlinthsAndNameplatesData[] Plinths;
        }

        [SerializeField]
        private SquadLayout[] _squadLayouts = new SquadLayout[0];

        /// <summary>
        /// Null when the prop has no layout for the size; the victory screen then warns and places
        /// no squadmates.
        /// </summary>
        public SquadPlinthsAndNameplatesData[] GetSquadPlinthAndNameplatesData(uint teamSize)
        {
            foreach (SquadLayout layout in _squadLayouts)
            {
                if (layout.SquadSize == teamSize)
                {
                    return layout.Plinths;
                }
            }

            return null;
        }
    }
}
