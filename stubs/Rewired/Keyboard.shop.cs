// Stand-in for the input library's keyboard key hold query: a key is held while its element is non-zero.
using UnityEngine;

namespace Rewired
{
    public sealed partial class Keyboard
    {
        public bool GetKey(KeyCode key) => GetValue(ElementId(key)) != 0f;
    }
}
