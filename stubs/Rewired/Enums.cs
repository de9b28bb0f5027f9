// Stand-in for the input library's enums.
namespace Rewired
{
    public enum ControllerType { Keyboard = 0, Mouse = 1, Joystick = 2, Custom = 20, CustomController = Custom }
    public enum ControllerElementType { Axis = 0, Button = 1 }
    public enum InputActionType { Axis = 0, Button = 1 }
    public enum Pole { Positive = 0, Negative = 1 }
    public enum AxisRange { Full = 0, Positive = 1, Negative = 2 }
}
