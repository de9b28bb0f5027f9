// Stand-in for the input library's entry point: its players, the keyboard, the mouse, the joysticks and custom
// controllers it has, the actions and map categories, and the stored joystick maps per hardware guid. Controllers
// come and go only as the stand-in is told; connects and disconnects raise the events.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Rewired
{
    public class ControllerStatusChangedEventArgs : EventArgs
    {
        internal ControllerStatusChangedEventArgs(Controller controller) { this.controller = controller; }
        public Controller controller { get; }
        public int controllerId => controller.id;
        public ControllerType controllerType => controller.type;
    }

    public static partial class ReInput
    {
        /// <summary>
        /// Always true in this stub; in the library it stays false until the input manager has
        /// finished initializing.
        /// </summary>
        public static bool isReady => true;
        public static PlayerHelper players { get; } = new PlayerHelper();
        public static ControllerHelper controllers { get; } = new ControllerHelper();
        public static MappingHelper mapping { get; } = new MappingHelper();

        public static event Action<ControllerStatusChangedEventArgs> ControllerConnectedEvent;
        public static event Action<ControllerStatusChangedEventArgs> ControllerPreDisconnectEvent;
        public static event Action<ControllerStatusChangedEventArgs> ControllerDisconnectedEvent;

        public sealed class PlayerHelper
        {
            private readonly List<Player> _players = new List<Player>();

            internal PlayerHelper() { }

            public IList<Player> Players => _players.AsReadOnly();
            public int playerCount => _players.Count;

            /// <summary>The player with this id; players are made as they are first asked for.</summary>
            public Player GetPlayer(int playerId)
            {
                if (playerId < 0) return null;
                while (_players.Count <= playerId) _players.Add(new Player(_players.Count, "Player" + _players.Count));
                return _players[playerId];
            }

            /// <summary>
            /// The flag is ignored here, and this stub has no System player; the library adds its
            /// System player to the list when the flag is true.
            /// </summary>
            public IList<Player> GetPlayers(bool includeSystemPlayer = false) => Players;
        }

        public sealed partial class ControllerHelper
        {
            private readonly List<Joystick> _joysticks = new List<Joystick>();
            private readonly List<CustomController> _customControllers = new List<CustomController>();
            private readonly List<Action<Controller>> _lastActiveChanged = new List<Action<Controller>>();

            internal ControllerHelper() { }

            public Keyboard Keyboard { get; } = new Keyboard();
            public Mouse Mouse { get; } = new Mouse();
            public IList<Joystick> Joysticks => _joysticks.AsReadOnly();
            public int joystickCount => _joysticks.Count;
            public IList<CustomController> CustomControllers => _customControllers.AsReadOnly();

            public Joystick[] GetJoysticks() => _joysticks.ToArray();

            public bool IsJoystickAssigned(Joystick joystick) => players.Players.Any(p => p.controllers.ContainsController(joystick));

            private Controller _lastActive;

            /// <summary>The controller of any kind whose element was last written a non-zero value; null when none was.</summary>
            public Controller GetLastActiveController() => _lastActive;

            public void AddLastActiveControllerChangedDelegate(Action<Controller> callback) => _lastActiveChanged.Add(callback);

            internal void NoteActive(Controller controller)
            {
                if (_lastActive == controller) return;
                _lastActive = controller;
                foreach (var callback in _lastActiveChanged.ToArray()) callback(controller);
            }

            internal Joystick AddJoystick(string name, Guid hardwareTypeGuid)
            {
                var joystick = new Joystick(_joysticks.Count, name, hardwareTypeGuid);
                _joysticks.Add(joystick);
                ControllerConnectedEvent?.Invoke(new ControllerStatusChangedEventArgs(joystick));
                return joystick;
            }

            internal void RemoveJoystick(Joystick joystick)
            {
                var args = new ControllerStatusChangedEventArgs(joystick);
                ControllerPreDisconnectEvent?.Invoke(args);
                _joysticks.Remove(joystick);
                joystick.isConnected = false;
                ControllerDisconnectedEvent?.Invoke(args);
            }

            internal CustomController CreateCustomController(string name, int[] axisIds = null, int[] buttonIds = null)
            {
                var controller = new CustomController(_customControllers.Count, name, axisIds, buttonIds);
                _customControllers.Add(controller);
                return controller;
            }
        }

        public sealed class InputMapCategory
        {
            internal InputMapCategory(int id, string name) { this.id = id; this.name = name; }
            public int id { get; }
            public string name { get; }
        }

        public sealed partial class MappingHelper
        {
            private readonly List<InputMapCategory> _categories = new List<InputMapCategory>();
            private readonly List<InputAction> _actions = new List<InputAction>();
            private readonly Dictionary<(Guid, int, int), JoystickMap> _joystickMaps = new Dictionary<(Guid, int, int), JoystickMap>();

            internal MappingHelper() { }

            public IList<InputMapCategory> MapCategories => _categories.AsReadOnly();

            public InputAction GetAction(string name) => _actions.FirstOrDefault(a => a.name == name);
            public InputAction GetAction(int actionId) => _actions.FirstOrDefault(a => a.id == actionId);

            /// <summary>The stored map for a joystick kind, whether or not such a joystick is plugged in; null when none is stored.</summary>
            public JoystickMap GetJoystickMapInstance(Guid hardwareGuid, int categoryId, int layoutId) =>
                _joystickMaps.TryGetValue((hardwareGuid, categoryId, layoutId), out var map) ? map : null;

            internal InputMapCategory AddMapCategory(string name)
            {
                var category = new InputMapCategory(_categories.Count, name);
                _categories.Add(category);
                return category;
            }

            internal InputAction AddAction(int id, string name, InputActionType type)
            {
                var action = new InputAction(id, name, name, type);
                _actions.Add(action);
                return action;
            }

            internal void AddJoystickMap(Guid hardwareGuid, JoystickMap map) => _joystickMaps[(hardwareGuid, map.categoryId, map.layoutId)] = map;
        }
    }
}
