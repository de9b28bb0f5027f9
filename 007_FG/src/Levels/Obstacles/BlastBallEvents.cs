using UnityEngine;

namespace Levels.Obstacles
{
    /// <summary>
    /// A blast ball's steps, raised by the ball itself; listeners compare ThisBlastBall with their own ball.
    /// </summary>
    public struct OnBlastBallActivated : Events.IEvent
    {
        public GameObject ThisBlastBall;
        /// <summary>Seconds from activation until the ball is ready to explode.</summary>
        public float ActivatedTime;

        public OnBlastBallActivated(GameObject thisBlastBall, float activatedTime)
        {
            ThisBlastBall = thisBlastBall;
            ActivatedTime = activatedTime;
        }
    }

    public struct OnBlastBallAlarm : Events.IEvent
    {
        public GameObject ThisBlastBall;

        public OnBlastBallAlarm(GameObject thisBlastBall)
        {
            ThisBlastBall = thisBlastBall;
        }
    }

    public struct OnBlastBallExploded : Events.IEvent
    {
        public GameObject ThisBlastBall;

        public OnBlastBallExploded(GameObject thisBlastBall)
        {
            ThisBlastBall = thisBlastBall;
        }
    }

    public struct OnBlastBallSpawnReset : Events.IEvent
    {
        public GameObject ThisBlastBall;

        public OnBlastBallSpawnReset(GameObject thisBlastBall)
        {
            ThisBlastBall = thisBlastBall;
        }
    }
}
