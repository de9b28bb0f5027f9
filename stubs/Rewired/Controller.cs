// Stand-in for the input library's controllers: a device with its kind, hardware guid and element identifiers, and
// the values its elements hold now and held when the last frame first touched them (nothing is read from hardware, so
// values are those written to it, as custom controllers are written to; a value written before a frame's reads is the
// frame's own, one written after them new to the next frame).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Rewired
{
    public abstract partial class Controller
    {
        private readonly List<ControllerElementIdentifier> _elements = new List<ControllerElementIdentifier>();
        private Dictionary<int, float> _values = new Dictionary<int, float>();
        private Dictionary<int, float> _previous = new Dictionary<int, float>();
        private Dictionary<int, float> _sampled = new Dictionary<int, float>();
        private int _frame = -1;
        private bool _read;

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
        public bool enabled { get; set; } = true;
        public IList<ControllerElementIdentifier> ElementIdentifiers => _elements.AsReadOnly();
        internal float lastTimeActive { get; private set; } = -1f;

        internal ControllerElementIdentifier AddElement(int elementId, string elementName)
        {
            var element = new ControllerElementIdentifier(elementId, elementName);
            _elements.Add(element);
            return element;
        }

        // At the first touch in a new frame, the values the last frame started with become last frame's.
        private void Roll()
        {
            if (_frame == Time.frameCount) return;
            _previous = _frame == Time.frameCount - 1 ? _sampled : new Dictionary<int, float>(_values);
            _frame = Time.frameCount;
            _sampled = new Dictionary<int, float>(_values);
            _read = false;
        }

        internal float GetValue(int elementId, bool previousFrame = false)
        {
            Roll();
            _read = true;
            var values = previousFrame ? _previous : _values;
            return enabled && values.TryGetValue(elementId, out float v) ? v : 0f;
        }

        internal void SetValue(int elementId, float value)
        {
            Roll();
            if (value != 0f)
            {
                lastTimeActive = Time.unscaledTime;
                ReInput.controllers.NoteActive(this);
            }
            // Written before the frame's reads (between frames, as a held button is): the frame starts with it, so the next
            // frame reads it as held, not pressed anew.
            if (!_read) _sampled[elementId] = value;
            _values[elementId] = value;
        }

        public float GetLastTimeActive() => lastTimeActive < 0f ? 0f : lastTimeActive;
    }

    public sealed partial class Keyboard : Controller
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
            for (int i = 0; i < names.Length; i++) AddElement(i, names[i]).elementType = i < FirstButton ? ControllerElementType.Axis : ControllerElementType.Button;
        }

        // Buttons follow the three axes.
        private const int FirstButton = 3;

        public bool GetButton(int button) => GetValue(FirstButton + button) != 0f;
        public bool GetButtonDown(int button) => GetValue(FirstButton + button) != 0f && GetValue(FirstButton + button, true) == 0f;
    }

    public sealed partial class Joystick : Controller
    {
        internal Joystick(int id, string name, Guid hardwareTypeGuid) : base(id, name, name, ControllerType.Joystick, hardwareTypeGuid) { }
    }

    /// <summary>A controller the game writes its element values to: buttons and axes by element id or by index
    /// (the index among the ids it was made with, or the id itself when made with none).</summary>
    public sealed partial class CustomController : Controller
    {
        private readonly int[] _axisIds;
        private readonly int[] _buttonIds;

        internal CustomController(int id, string name, int[] axisIds, int[] buttonIds) : base(id, name, name, ControllerType.Custom, Guid.Empty)
        {
            _axisIds = axisIds ?? new int[0];
            _buttonIds = buttonIds ?? new int[0];
        }

        private static int IdAt(int[] ids, int index) => index >= 0 && index < ids.Length ? ids[index] : index;

        public void SetButtonValueById(int elementId, bool value) => SetValue(elementId, value ? 1f : 0f);
        public void ClearButtonValueById(int elementId) => SetValue(elementId, 0f);
        public void SetButtonValue(int index, bool value) => SetButtonValueById(IdAt(_buttonIds, index), value);
        public void SetAxisValueById(int elementId, float value) => SetValue(elementId, Mathf.Clamp(value, -1f, 1f));
        public void ClearAxisValue(int index) => SetValue(IdAt(_axisIds, index), 0f);
    }
}
