/*
 * Provides an extension that tells whether a pointer id is one of the three special negative ids.
 */
using UnityEngine;

namespace RewiredCustom
{
    public static class InputExtensions
    {
        /// <summary>
        /// Returns true only for -1, -2 and -3; any other id, including 0 and positive ids, gives
        /// false.
        /// </summary>
        public static bool IsMousePointerId(this int id)
        {
            switch (id)
            {
                case -1: // PointerId.Mouse
                case -2: // PointerId.Pen
                case -3: // PointerId.Virtual
                    return true;
            }

            return false;
        }
    }
}
