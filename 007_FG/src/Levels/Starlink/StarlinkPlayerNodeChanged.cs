/*
 * Event carrying the local player's current node coordinate, or null once they leave the node they
 * entered last.
 */
using UnityEngine;

namespace Levels.Starlink
{
    public struct StarlinkPlayerNodeChanged : Events.IEvent
    {
        public Vector2Int? NodeCoordinate;

        public StarlinkPlayerNodeChanged(Vector2Int? coord)
        {
            NodeCoordinate = coord;
        }
    }
}
