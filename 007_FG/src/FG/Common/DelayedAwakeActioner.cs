using Rennelor.Tools.Utils;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

namespace FG.Common
{
    /// <summary>
    /// A behaviour on a specific object that invokes an UnityEvent after a certain delay after the object awakes
    /// </summary>
    public class DelayedAwakeActioner : FGBehaviour
    {
        /// <summary>
        /// How long the delay waits in seconds after the object awakes before it invokes the event
        /// </summary>
        public float Delay;

        /// <summary>
        /// The Unity event that invokes when the delay is done
        /// </summary>
        /// <remarks>
        /// React your object however you like to the delay
        /// </remarks>
        public UnityEvent Action;

        public void Awake()
        {
            // Starts from Awake, so the countdown begins as soon as the object exists, even if the
            // component is disabled.
            StartCoroutine(ActionAfterDelay());
        }

        /// <summary>
        /// The coroutine where the delay happens before the event is invoked
        /// </summary>
        public IEnumerator ActionAfterDelay()
        {
            // Compared against the absolute simulation time, not time since Awake, so an object
            // created after Delay seconds acts on the next check.
            yield return CoroutineUtils.WaitUntil(() => GameState.SimulationFixedTime >= Delay);
            Action.Invoke();
            // Only this component is removed, so the action runs once per object.
            Destroy(this);
        }
    }
}
