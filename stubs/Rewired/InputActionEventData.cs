// Stand-in for the input library's action events: the loop an input event delegate runs in, the kinds of event, and
// what the delegate receives (the player and action the event is for, and the action's value).
namespace Rewired
{
    public enum UpdateLoopType { Update = 0, FixedUpdate = 1, OnGUI = 2 }

    public enum InputActionEventType
    {
        ButtonPressed = 0,
        ButtonJustPressed = 1,
        ButtonJustReleased = 2,
        AxisActive = 3,
        AxisActiveNoDeadZoneChanged = 4,
    }

    public struct InputActionEventData
    {
        private readonly Player _player;

        internal InputActionEventData(Player player, int actionId, InputActionEventType eventType, UpdateLoopType updateLoop)
        {
            _player = player; this.actionId = actionId; this.eventType = eventType; this.updateLoop = updateLoop;
        }

        public int playerId => _player.id;
        public Player player => _player;
        public int actionId { get; }
        public string actionName => ReInput.mapping.GetAction(actionId)?.name;
        public InputActionEventType eventType { get; }
        public UpdateLoopType updateLoop { get; }

        public float GetAxis() => _player.GetAxis(actionId);
        public bool GetButton() => _player.GetButton(actionId);
    }
}
