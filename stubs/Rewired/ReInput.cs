// Stand-in for the input library's entry point: the keyboard, the mouse and the joysticks it has, the map
// categories, and the stored joystick maps per hardware guid.
using System;
using System.Collections.Generic;

namespace Rewired
{
    public static class ReInput
    {
        public static ControllerHelper controllers { get; } = new ControllerHelper();
        public static MappingHelper mapping { get; } = new MappingHelper();

        public sealed class ControllerHelper
        {
            private readonly List<Joystick> _joysticks = new List<Joystick>();

            internal ControllerHelper() { }

            public Keyboard Keyboard { get; } = new Keyboard();
            public Mouse Mouse { get; } = new Mouse();

            internal Joystick AddJoystick(string name, Guid hardwareTypeGuid)
            {
                var joystick = new Joystick(_joysticks.Count, name, hardwareTypeGuid);
                _joysticks.Add(joystick);
                return joystick;
            }
        }

        public sealed class InputMapCategory
        {
            internal InputMapCategory(int id, string name) { this.id = id; this.name = name; }
            public int id { get; }
            public string name { get; }
        }

        public sealed class MappingHelper
        {
            private readonly List<InputMapCategory> _categories = new List<InputMapCategory>();
            private readonly Dictionary<(Guid, int, int), JoystickMap> _joystickMaps = new Dictionary<(Guid, int, int), JoystickMap>();

            internal MappingHelper() { }

            public IList<InputMapCategory> MapCategories => _categories.AsReadOnly();

            /// <summary>The stored map for a joystick kind, whether or not such a joystick is plugged in; null when none is stored.</summary>
            public JoystickMap GetJoystickMapInstance(Guid hardwareGuid, int categoryId, int layoutId) =>
                _joystickMaps.TryGetValue((hardwareGuid, categoryId, layoutId), out var map) ? map : null;

            internal InputMapCategory AddMapCategory(string name)
            {
                var category = new InputMapCategory(_categories.Count, name);
                _categories.Add(category);
                return category;
            }

            internal void AddJoystickMap(Guid hardwareGuid, JoystickMap map) => _joystickMaps[(hardwareGuid, map.categoryId, map.layoutId)] = map;
        }
    }
}
