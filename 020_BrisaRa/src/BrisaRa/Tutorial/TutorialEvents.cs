/*
 * Event payloads for the tutorial flow, sent and received through the Broadcaster. Each one takes
 * all of its data in the constructor and cannot be changed afterwards.
 */
using Events;
using UnityEngine;

namespace BrisaRa.Tutorial
{
    public class ExitTutorial : IEvent
    {
        /// <summary>
        /// TutorialEndZone always sends true here.
        /// </summary>
        public bool Qualified { get; private set; }

        public ExitTutorial(bool qualified)
        {
            Qualified = qualified;
        }
    }

    // When player reach a specific message trigger
    public class PlayerReachMessageTrigger : IEvent
    {
        public readonly string message;
        public readonly Sprite sprite;

        /// <summary>
        /// The sprite can be null. BlackBoxViewModel's Emote setter hides the emote frame when it
        /// is given null.
        /// </summary>
        public PlayerReachMessageTrigger(string message, Sprite sprite)
        {
            this.message = message;
            this.sprite = sprite;
        }
    }

    // When player reach a specific onboarding step
    public class PlayerReachTutorialStep : IEvent
    {
        public readonly string stepId;

        public PlayerReachTutorialStep(string stepId)
        {
            this.stepId = stepId;
        }
    }

    public class PlayerLeaveTutorialStep : IEvent
    {
        public readonly string stepId;
        public readonly bool completed;

        /// <summary>
        /// If completed is not passed, leaving a step counts as not completed.
        /// </summary>
        public PlayerLeaveTutorialStep(string stepId, bool completed = false)
        {
            this.stepId = stepId;
            this.completed = completed;
        }
    }

    public class EggDropZoneUpdate : IEvent
    {
        /// <summary>
        /// DropEggZone sends true when the egg collider enters the zone and false when it leaves.
        /// </summary>
        public bool IsEggInside { get; private set; }

        public EggDropZoneUpdate(bool isEggInside)
        {
            IsEggInside = isEggInside;
        }
    }
}
