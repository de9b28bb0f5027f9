// Stand-in for the input library's player maps as a rebinding screen reads and restores them: one map by its
// controller, category and layout; all maps of one controller; clearing a controller's maps and adding one back
// from its JSON text; and one of the player's controllers by kind and id.
using System.Collections.Generic;
using System.Linq;

namespace Rewired
{
    public partial class Player
    {
        public sealed partial class ControllerHelper
        {
            internal IEnumerable<Controller> All => _controllers;

            /// <summary>The player's controller of this kind with this id; null when the player has none.</summary>
            public Controller GetController(ControllerType controllerType, int controllerId) =>
                _controllers.FirstOrDefault(c => c.type == controllerType && c.id == controllerId);

            public sealed partial class MapHelper
            {
                internal Controller ControllerOf(ControllerMap map) => _maps.FirstOrDefault(m => m.map == map).controller;

                public ControllerMap GetMap(ControllerType controllerType, int controllerId, int categoryId, int layoutId) =>
                    _maps.Where(m => m.controller.type == controllerType && m.controller.id == controllerId)
                         .Select(m => m.map).FirstOrDefault(m => m.categoryId == categoryId && m.layoutId == layoutId);

                public ControllerMap GetMap(Controller controller, int categoryId, int layoutId) =>
                    _maps.Where(m => m.controller == controller)
                         .Select(m => m.map).FirstOrDefault(m => m.categoryId == categoryId && m.layoutId == layoutId);

                public IList<ControllerMap> GetMaps(Controller controller) => _maps.Where(m => m.controller == controller).Select(m => m.map).ToList();

                /// <summary>Removes the maps of one controller. The stand-in's maps are all user-assignable, so the
                /// flag that limits the removal to those changes nothing.</summary>
                public void ClearMapsForController(ControllerType controllerType, int controllerId, bool userAssignableOnly) =>
                    _maps.RemoveAll(m => m.controller.type == controllerType && m.controller.id == controllerId);

                /// <summary>Adds a map read from its JSON text to the player's controller of this kind and id; false
                /// when the player has no such controller.</summary>
                public bool AddMapFromJson(ControllerType controllerType, int controllerId, string json)
                {
                    var owner = ReInput.players.Players.First(p => p.controllers.maps == this).controllers;
                    Controller controller = owner.GetController(controllerType, controllerId);
                    if (controller == null) return false;
                    _maps.Add((controller, ControllerMap.FromJson(json)));
                    return true;
                }
            }
        }
    }
}
