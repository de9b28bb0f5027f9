// Stand-in for the input library's player: the controller maps it has, searched by action.
using System.Collections.Generic;
using System.Linq;

namespace Rewired
{
    public class Player
    {
        internal Player(int id, string name)
        {
            this.id = id; this.name = name;
            controllers = new ControllerHelper();
        }

        public int id { get; }
        public string name { get; }
        public ControllerHelper controllers { get; }

        public sealed class ControllerHelper
        {
            internal ControllerHelper() { maps = new MapHelper(); }

            public MapHelper maps { get; }

            public sealed class MapHelper
            {
                private readonly List<(Controller controller, ControllerMap map)> _maps = new List<(Controller, ControllerMap)>();

                internal void AddMap(Controller controller, ControllerMap map) => _maps.Add((controller, map));

                private IEnumerable<ActionElementMap> With(Controller controller, int actionId, bool skipDisabledMaps) =>
                    _maps.Where(m => m.controller == controller && (!skipDisabledMaps || m.map.enabled))
                         .SelectMany(m => m.map.AllMaps)
                         .Where(e => e.actionId == actionId);

                public ActionElementMap GetFirstElementMapWithAction(Controller controller, int actionId, bool skipDisabledMaps) =>
                    With(controller, actionId, skipDisabledMaps).FirstOrDefault();

                public IEnumerable<ActionElementMap> ElementMapsWithAction(Controller controller, int actionId, bool skipDisabledMaps) =>
                    With(controller, actionId, skipDisabledMaps);

                public IEnumerable<ActionElementMap> AxisMapsWithAction(Controller controller, int actionId, bool skipDisabledMaps) =>
                    With(controller, actionId, skipDisabledMaps).Where(e => e.elementType == ControllerElementType.Axis);

                public IEnumerable<ActionElementMap> ButtonMapsWithAction(Controller controller, int actionId, bool skipDisabledMaps) =>
                    With(controller, actionId, skipDisabledMaps).Where(e => e.elementType == ControllerElementType.Button);
            }
        }
    }
}
