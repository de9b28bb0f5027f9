// Stand-in for the engine's Vector3Int component indexer: 0, 1, 2 are x, y, z.
using System;

namespace UnityEngine
{
    public partial struct Vector3Int
    {
        public int this[int index]
        {
            get => index switch { 0 => x, 1 => y, 2 => z, _ => throw new IndexOutOfRangeException("Invalid Vector3Int index addressed: " + index + "!") };
            set
            {
                switch (index)
                {
                    case 0: x = value; break;
                    case 1: y = value; break;
                    case 2: z = value; break;
                    default: throw new IndexOutOfRangeException("Invalid Vector3Int index addressed: " + index + "!");
                }
            }
        }
    }
}
