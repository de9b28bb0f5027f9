/*
 * A GeometryHashID subtype, limited to one per game object.
 */
using UnityEngine;

namespace FG.Common
{
    [DisallowMultipleComponent]
    public sealed class DynamicGeometryHashID : GeometryHashID
    {
    }
}
