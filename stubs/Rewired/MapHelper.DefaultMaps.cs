// Stand-in for the input library's reload of default maps: the stand-in holds no configured default layouts, so
// reloading the defaults for a kind of controller leaves the player with no maps on it.
namespace Rewired
{
    public partial class Player
    {
        public sealed partial class ControllerHelper
        {
            public sealed partial class MapHelper
            {
                public void LoadDefaultMaps(ControllerType controllerType) => _maps.RemoveAll(m => m.controller.type == controllerType);
            }
        }
    }
}
