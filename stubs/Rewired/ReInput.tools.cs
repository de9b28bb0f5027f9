// Stand-in for the input library's custom controller kinds: the setup names each kind (by source id) with its
// elements, and stores its maps per category and layout; a custom controller is made from its kind.
using System.Collections.Generic;
using System.Linq;

namespace Rewired
{
    public static partial class ReInput
    {
        public sealed partial class ControllerHelper
        {
            private readonly Dictionary<int, (string name, (int id, string name, ControllerElementType type)[] elements)> _customKinds =
                new Dictionary<int, (string, (int, string, ControllerElementType)[])>();

            internal void DefineCustomController(int sourceControllerId, string name, params (int id, string name, ControllerElementType type)[] elements) =>
                _customKinds[sourceControllerId] = (name, elements);

            /// <summary>A new custom controller of the kind with this source id, with that kind's elements; null for an unknown kind.</summary>
            public CustomController CreateCustomController(int sourceControllerId)
            {
                if (!_customKinds.TryGetValue(sourceControllerId, out var kind)) return null;
                int[] Ids(ControllerElementType type) => kind.elements.Where(e => e.type == type).Select(e => e.id).ToArray();
                var controller = CreateCustomController(kind.name, Ids(ControllerElementType.Axis), Ids(ControllerElementType.Button));
                controller.sourceControllerId = sourceControllerId;
                foreach (var e in kind.elements) controller.AddElement(e.id, e.name).elementType = e.type;
                return controller;
            }

            /// <summary>The keyboard, mouse, joystick or custom controller of the asked kind with this id; null when there is none.</summary>
            public T GetController<T>(int controllerId) where T : Controller =>
                new Controller[] { Keyboard, Mouse }.Concat(_joysticks).Concat(_customControllers).OfType<T>().FirstOrDefault(c => c.id == controllerId);
        }

        public sealed partial class MappingHelper
        {
            private readonly Dictionary<(int, int, int), ControllerMap> _customMaps = new Dictionary<(int, int, int), ControllerMap>();

            internal void AddCustomControllerMap(int sourceControllerId, ControllerMap map) => _customMaps[(sourceControllerId, map.categoryId, map.layoutId)] = map;

            internal ControllerMap GetCustomControllerMapInstance(int sourceControllerId, int categoryId, int layoutId) =>
                _customMaps.TryGetValue((sourceControllerId, categoryId, layoutId), out var map) ? map : null;
        }
    }
}
