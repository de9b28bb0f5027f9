// Stand-in for the input library's scene component: while one is in the scene, the players' input event delegates run
// each frame (and each fixed step for those added for the fixed update loop).
using UnityEngine;

namespace Rewired
{
    public class InputManager : MonoBehaviour
    {
        private static void Raise(UpdateLoopType loop)
        {
            foreach (Player player in ReInput.players.Players) player.RaiseInputEvents(loop);
        }

        private void Update() => Raise(UpdateLoopType.Update);
        private void FixedUpdate() => Raise(UpdateLoopType.FixedUpdate);
    }
}
