// Stand-in for the input library: an element map's axis inversion, and the player's element maps for an action
// on every controller of a kind.
using System.Collections.Generic;
using System.Linq;

namespace Rewired
{
    public partial class ActionElementMap
    {
        public bool invert { get; set; }
    }

    public partial class Player
    {
        public sealed partial class ControllerHelper
        {
            public sealed partial class MapHelper
            {
                private IEnumerable<ActionElementMap> With(ControllerType controllerType, int actionId, bool skipDisabledMaps) =>
                    _maps.Where(m => m.controller.type == controllerType && (!skipDisabledMaps || m.map.enabled))
                         .SelectMany(m => m.map.AllMaps)
                         .Where(e => e.actionId == actionId);

                public ActionElementMap GetFirstElementMapWithAction(ControllerType controllerType, int actionId, bool skipDisabledMaps) =>
                    With(controllerType, actionId, skipDisabledMaps).FirstOrDefault();

                /// <summary>Adds the maps to the list and answers how many were added.</summary>
                public int GetElementMapsWithAction(ControllerType controllerType, int actionId, bool skipDisabledMaps, List<ActionElementMap> results)
                {
                    int before = results.Count;
                    results.AddRange(With(controllerType, actionId, skipDisabledMaps));
                    return results.Count - before;
                }
            }
        }
    }
}
