using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace FG.Common.Loadables
{
    /// <summary>
    /// Runs the given routines side by side on the owner (or on the shared CoroutineRunner when none is given)
    /// and keeps the caller waiting until every one of them has finished.
    /// </summary>
    public class WaitForAll : CustomYieldInstruction
    {
        private int _running;

        public WaitForAll(MonoBehaviour owner, IEnumerable<IEnumerator> routines)
        {
            foreach (IEnumerator routine in routines)
            {
                _running++;
                owner.StartCoroutine(Run(routine));
            }
        }

        public WaitForAll(IEnumerable<IEnumerator> routines) : this(CoroutineRunner.Instance, routines)
        {
        }

        public override bool keepWaiting => _running > 0;

        private IEnumerator Run(IEnumerator routine)
        {
            yield return routine;
            _running--;
        }
    }
}
