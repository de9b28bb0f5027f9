// Stand-in for the input library's player: the keyboard among the player's controllers (null when none was given).
using System.Linq;

namespace Rewired
{
    public partial class Player
    {
        public sealed partial class ControllerHelper
        {
            public Keyboard Keyboard => _controllers.OfType<Keyboard>().FirstOrDefault();
        }
    }
}
