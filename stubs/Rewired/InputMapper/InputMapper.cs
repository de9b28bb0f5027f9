// Stand-in for the input library's input mapper: it listens for a new binding once started and stops
// when asked or when its timeout has passed (checked every engine frame). No device here reports a
// fresh press, so a listening mapper never maps an element or finds a conflict on its own.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Rewired.InputMapper
{
    public class InputMapper
    {
        public enum Status { Idle = 0, Listening = 1 }

        public class Options
        {
            public float timeout { get; set; }
            /// <summary>
            /// The stub polls nothing, so it never reads the ignore flags, the modifier setting or
            /// the element callback; the library applies them to each element it polls while
            /// listening.
            /// </summary>
            public bool ignoreMouseXAxis { get; set; }
            public bool ignoreMouseYAxis { get; set; }
            public bool allowKeyboardKeysWithModifiers { get; set; } = true;
            public Predicate<ControllerPollingInfo> isElementAllowedCallback { get; set; }
        }

        public class Context
        {
            public int actionId { get; set; }
            public string actionName { get; set; }
            public ControllerMap controllerMap { get; set; }
            public AxisRange actionRange { get; set; }
            /// <summary>
            /// Nothing here ever maps an element, so this element map is never replaced; in the
            /// library, the newly mapped element takes its place.
            /// </summary>
            public ActionElementMap actionElementMapToReplace { get; set; }
        }

        public class InputMappedEventData
        {
            public InputMapper inputMapper { get; internal set; }
            public ActionElementMap actionElementMap { get; internal set; }
        }

        public class StoppedEventData
        {
            public InputMapper inputMapper { get; internal set; }
            public Context context { get; internal set; }
            public override string ToString() => $"InputMapper stopped (action {context?.actionName})";
        }

        private static InputMapper _default;
        public static InputMapper Default => _default ??= new InputMapper();

        public Options options { get; } = new Options();
        public Status status { get; private set; } = Status.Idle;

        public event Action<InputMappedEventData> InputMappedEvent;
        public event Action<StoppedEventData> StoppedEvent;
        public event Action<ConflictFoundEventData> ConflictFoundEvent;

        private Context _context;
        private float _startTime;

        public bool Start(Context context)
        {
            if (context == null || context.controllerMap == null) return false;
            _context = context;
            _startTime = Time.unscaledTime;
            status = Status.Listening;
            MapperTicker.Add(this);
            return true;
        }

        public void Stop()
        {
            if (status == Status.Idle) return;
            status = Status.Idle;
            MapperTicker.Remove(this);
            var context = _context;
            _context = null;
            StoppedEvent?.Invoke(new StoppedEventData { inputMapper = this, context = context });
        }

        public void RemoveAllEventListeners()
        {
            InputMappedEvent = null;
            StoppedEvent = null;
            ConflictFoundEvent = null;
        }

        internal void Tick()
        {
            if (status == Status.Listening && options.timeout > 0f && Time.unscaledTime - _startTime >= options.timeout)
            {
                Stop();
            }
        }

        private class MapperTicker : MonoBehaviour
        {
            private static MapperTicker _instance;
            private readonly List<InputMapper> _listening = new List<InputMapper>();

            internal static void Add(InputMapper mapper)
            {
                if (_instance == null)
                {
                    var go = new GameObject("[InputMapper]");
                    DontDestroyOnLoad(go);
                    _instance = go.AddComponent<MapperTicker>();
                }
                if (!_instance._listening.Contains(mapper)) _instance._listening.Add(mapper);
            }

            internal static void Remove(InputMapper mapper) => _instance?._listening.Remove(mapper);

            private void Update()
            {
                foreach (var mapper in _listening.ToArray()) mapper.Tick();
            }
        }
    }

    public class ConflictFoundEventData
    {
        public InputMapper inputMapper { get; internal set; }
        public IList<ElementAssignmentConflictInfo> conflicts { get; internal set; } = new List<ElementAssignmentConflictInfo>();
        public Action<ConflictResponse> responseCallback { get; internal set; }
    }
}
