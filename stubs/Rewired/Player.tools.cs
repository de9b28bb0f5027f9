// Stand-in for the input library's player: loading a stored map (of a joystick's hardware kind or a custom
// controller's kind) onto one of the player's controllers, in place of any it had for that category and layout.
using System.Linq;

namespace Rewired
{
    public partial class Player
    {
        public sealed partial class ControllerHelper
        {
            public sealed partial class MapHelper
            {
                public void LoadMap(ControllerType controllerType, int controllerId, int categoryId, int layoutId, bool startEnabled)
                {
                    var owner = ReInput.players.Players.First(p => p.controllers.maps == this).controllers;
                    Controller controller = owner._controllers.FirstOrDefault(c => c.type == controllerType && c.id == controllerId);
                    ControllerMap stored = controller switch
                    {
                        Joystick j => ReInput.mapping.GetJoystickMapInstance(j.hardwareTypeGuid, categoryId, layoutId),
                        CustomController c => ReInput.mapping.GetCustomControllerMapInstance(c.sourceControllerId, categoryId, layoutId),
                        _ => null,
                    };
                    if (stored == null) return;
                    _maps.RemoveAll(m => m.controller == controller && m.map.categoryId == categoryId && m.map.layoutId == layoutId);
                    _maps.Add((controller, stored.Copy(startEnabled)));
                }
            }
        }
    }
}
