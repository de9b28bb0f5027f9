using System;
using System.Collections;
using UnityEngine;

namespace MIVAREX.Utility
{
    public partial class MIVAREXMonoBehaviour
    {
        /// <summary>
        /// Like InvokeRepeating, but the delay and rate are in real seconds, unaffected by the time scale.
        /// </summary>
        public void InvokeRepeatingRealtime(Action action, float delay, float repeatRate) => TrackInvoke(InvokeAfterRealtime(action, delay, repeatRate));

        private static IEnumerator InvokeAfterRealtime(Action action, float delay, float repeatRate)
        {
            yield return new WaitForSecondsRealtime(delay);
            while (true)
            {
                action();
                yield return new WaitForSecondsRealtime(repeatRate);
            }
        }
    }
}
