using Events;
using UnityEngine;

namespace BrisaRa
{
    /// <summary>
    /// Asks the menu character to turn to a set rotation (Euler angles) over the given seconds.
    /// </summary>
    public class MainMenuCharacterRotateToEvent : IEvent
    {
        public Vector3 TargetEulerRotation;
        public float Duration;

        public MainMenuCharacterRotateToEvent(Vector3 targetEulerRotation, float duration)
        {
            TargetEulerRotation = targetEulerRotation;
            Duration = duration;
        }
    }
}
