// Stand-in for the input library's map lookup: the maps a player holds on one controller.
using System.Collections.Generic;
using System.Linq;

namespace Rewired
{
    public partial class Player
    {
        public sealed partial class ControllerHelper
        {
            public sealed partial class MapHelper
            {
                public IEnumerable<ControllerMap> GetMaps(ControllerType controllerType, int controllerId) =>
                    _maps.Where(m => m.controller.type == controllerType && m.controller.id == controllerId).Select(m => m.map).ToArray();
            }
        }
    }
}
