// Stand-in for the input library's controller elements: a view of one element's value now and at the end of the
// last frame, read from the values the controller holds (times are those of the controller's last activity).
using System.Linq;

namespace Rewired
{
    public abstract partial class Controller
    {
        public abstract partial class Element
        {
            protected readonly Controller _controller;
            protected readonly int _id;

            protected Element(Controller controller, int id) { _controller = controller; _id = id; }
        }

        public sealed class Axis : Element
        {
            internal Axis(Controller controller, int id) : base(controller, id) { }

            public float value => _controller.GetValue(_id);
            public float valuePrev => _controller.GetValue(_id, true);
            public float valueDelta => value - valuePrev;
            public float timeActive => value != 0f ? UnityEngine.Time.unscaledTime - lastTimeActive : 0f;
            public float timeInactive => value == 0f ? UnityEngine.Time.unscaledTime - lastTimeActive : 0f;
            public float lastTimeActive => _controller.GetLastTimeActive();
            public float lastTimeInactive => value == 0f ? UnityEngine.Time.unscaledTime : lastTimeActive;
            public float lastTimeValueChanged => lastTimeActive;
        }

        public sealed class Button : Element
        {
            internal Button(Controller controller, int id) : base(controller, id) { }

            public bool value => _controller.GetValue(_id) != 0f;
            public bool valuePrev => _controller.GetValue(_id, true) != 0f;
            public float pressure => _controller.GetValue(_id);
            public float pressurePrev => _controller.GetValue(_id, true);
            public float timePressed => value ? UnityEngine.Time.unscaledTime - lastTimePressed : 0f;
            public float timeUnpressed => !value ? UnityEngine.Time.unscaledTime - lastTimePressed : 0f;
            public float lastTimePressed => _controller.GetLastTimeActive();
            public float lastTimeUnpressed => !value ? UnityEngine.Time.unscaledTime : lastTimePressed;
            public float lastTimeStateChanged => lastTimePressed;
            public bool justPressed => value && !valuePrev;
            /// <summary>
            /// Always false in this stub, so no double press is ever reported, while the library's
            /// button detects two quick presses.
            /// </summary>
            public bool justDoublePressed => false;
            public bool justReleased => !value && valuePrev;
            public bool justChangedState => value != valuePrev;
        }

        public Element GetElementById(int elementId)
        {
            ControllerElementIdentifier identifier = _elements.FirstOrDefault(e => e.id == elementId);
            if (identifier == null) return null;
            return identifier.elementType == ControllerElementType.Axis ? new Axis(this, elementId) : new Button(this, elementId);
        }
    }
}
