using Events;

namespace BrisaRa
{
    /// <summary>
    /// Raised with the input axis value that turns the menu's character; senders keep one
    /// instance and update its value before each broadcast.
    /// </summary>
    public class MainMenuCharacterRotateEvent : IEvent
    {
        public float AxisValue;

        public MainMenuCharacterRotateEvent(float axisValue)
        {
            AxisValue = axisValue;
        }
    }
}
