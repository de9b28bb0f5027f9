// Stand-in for the input library's player: its custom controllers, and turning maps on or off by kind of controller.
using System.Collections.Generic;
using System.Linq;

namespace Rewired
{
    public partial class Player
    {
        public sealed partial class ControllerHelper
        {
            public IList<CustomController> CustomControllers => _controllers.OfType<CustomController>().ToList();

            public sealed partial class MapHelper
            {
                /// <summary>Turns on or off the player's maps in a category, in every layout, on every controller of a kind.</summary>
                public void SetMapsEnabled(bool state, ControllerType controllerType, int categoryId)
                {
                    foreach (var (controller, map) in _maps)
                        if (controller.type == controllerType && map.categoryId == categoryId) map.enabled = state;
                }

                /// <summary>Turns on or off all the player's maps on every controller of a kind.</summary>
                public void SetAllMapsEnabled(bool state, ControllerType controllerType)
                {
                    foreach (var (controller, map) in _maps) if (controller.type == controllerType) map.enabled = state;
                }

                /// <summary>Turns on or off all the player's maps of one layout on every controller of a kind.</summary>
                public void SetAllMapsEnabled(bool state, ControllerType controllerType, int layoutId)
                {
                    foreach (var (controller, map) in _maps)
                        if (controller.type == controllerType && map.layoutId == layoutId) map.enabled = state;
                }
            }
        }
    }
}
