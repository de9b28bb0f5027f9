using Events;

namespace BrisaRa
{
    /// <summary>
    /// Asks the menu character to turn by the rotate axis (-1..1, 0 to stop). Input handlers keep
    /// one instance and send it again with a new AxisValue each frame.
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
