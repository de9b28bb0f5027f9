/*
 * Holds the authored starting positions for one entity, with one set per party size, and hands the
 * set that matches a given size to a StartingPositionAllocator.
 */
using FG.Common.Rules;
using UnityEngine;

namespace FG.Common
{
    public class EntitySpawnPositions : FGBehaviour
    {
        public uint EntityId;

        public MultiplayerStartingPosition SoloPosition;
        public MultiplayerStartingPosition[] DuoPositions;
        public MultiplayerStartingPosition[] TrioPositions;
        public MultiplayerStartingPosition[] QuadPositions;

        /// <summary>
        /// Sizes 1 to 4 select SoloPosition, DuoPositions, TrioPositions or QuadPositions, and any
        /// other size adds nothing. Arrays are added in order; for example, size 3 adds
        /// TrioPositions[0], then [1], and so on.
        /// </summary>
        internal void AddPositionsForEntitySize(uint entitySize, StartingPositionAllocator allocator)
        {
            switch (entitySize)
            {
                case 1:
                    allocator.Add(SoloPosition);
                    break;
                case 2:
                    foreach (MultiplayerStartingPosition position in DuoPositions)
                        allocator.Add(position);
                    break;
                case 3:
                    foreach (MultiplayerStartingPosition position in TrioPositions)
                        allocator.Add(position);
                    break;
                case 4:
                    foreach (MultiplayerStartingPosition position in QuadPositions)
                        allocator.Add(position);
                    break;
            }
        }
    }
}
