// Stand-in for the input library's controllers: a device with its kind, hardware guid and element identifiers.
using System;
using System.Collections.Generic;

namespace Rewired
{
    public abstract class Controller
    {
        private readonly List<ControllerElementIdentifier> _elements = new List<ControllerElementIdentifier>();

        protected Controller(int id, string name, string hardwareName, ControllerType type, Guid hardwareTypeGuid)
        {
            this.id = id; this.name = name; this.hardwareName = hardwareName; this.type = type; this.hardwareTypeGuid = hardwareTypeGuid;
        }

        public int id { get; }
        public string name { get; }
        public string hardwareName { get; }
        public ControllerType type { get; }
        public Guid hardwareTypeGuid { get; }
        public bool isConnected { get; internal set; } = true;
        public IList<ControllerElementIdentifier> ElementIdentifiers => _elements.AsReadOnly();

        internal ControllerElementIdentifier AddElement(int elementId, string elementName)
        {
            var element = new ControllerElementIdentifier(elementId, elementName);
            _elements.Add(element);
            return element;
        }
    }

    public sealed class Keyboard : Controller
    {
        internal Keyboard() : base(0, "Keyboard", "Keyboard", ControllerType.Keyboard, Guid.Empty)
        {
            var names = new List<string>();
            for (char c = 'A'; c <= 'Z'; c++) names.Add(c.ToString());
            for (char c = '0'; c <= '9'; c++) names.Add(c.ToString());
            names.AddRange(new[] { "Space", "Return", "Escape", "Tab", "Backspace", "Left Shift", "Right Shift", "Left Control", "Up Arrow", "Down Arrow", "Left Arrow", "Right Arrow" });
            for (int i = 0; i < names.Count; i++) AddElement(i, names[i]);
        }
    }

    public sealed class Mouse : Controller
    {
        internal Mouse() : base(0, "Mouse", "Mouse", ControllerType.Mouse, Guid.Empty)
        {
            string[] names = { "Mouse Horizontal", "Mouse Vertical", "Mouse Wheel", "Left Mouse Button", "Right Mouse Button", "Mouse Button 3" };
            for (int i = 0; i < names.Length; i++) AddElement(i, names[i]);
        }
    }

    public sealed class Joystick : Controller
    {
        internal Joystick(int id, string name, Guid hardwareTypeGuid) : base(id, name, name, ControllerType.Joystick, hardwareTypeGuid) { }
    }
}
