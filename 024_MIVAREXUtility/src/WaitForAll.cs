using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace MIVAREX.Utility
{
    /// <summary>
    /// Yield instruction that waits until every one of a set of coroutines has finished. Given an
    /// owner, the routines run as that owner's coroutines; without one they are stepped here, one
    /// step per frame each, a yielded enumerator running nested and anything else waiting a frame.
    /// </summary>
    public class WaitForAll : CustomYieldInstruction
    {
        private readonly List<Stack<IEnumerator>> _running = new List<Stack<IEnumerator>>();
        private int _ownerRoutinesLeft;

        public WaitForAll(IEnumerable<IEnumerator> routines)
        {
            foreach (IEnumerator routine in routines)
            {
                var stack = new Stack<IEnumerator>();
                stack.Push(routine);
                _running.Add(stack);
            }
        }

        public WaitForAll(MonoBehaviour owner, IEnumerable<IEnumerator> routines)
        {
            var started = new List<IEnumerator>(routines);
            _ownerRoutinesLeft = started.Count;
            foreach (IEnumerator routine in started)
            {
                owner.StartCoroutine(RunOnOwner(routine));
            }
        }

        private IEnumerator RunOnOwner(IEnumerator routine)
        {
            yield return routine;
            _ownerRoutinesLeft--;
        }

        public override bool keepWaiting
        {
            get
            {
                for (int i = _running.Count - 1; i >= 0; i--)
                {
                    Stack<IEnumerator> stack = _running[i];
                    while (stack.Count > 0)
                    {
                        IEnumerator top = stack.Peek();
                        if (!top.MoveNext())
                        {
                            stack.Pop();
                            continue;
                        }
                        if (top.Current is IEnumerator nested)
                        {
                            stack.Push(nested);
                            continue;
                        }
                        break;
                    }
                    if (stack.Count == 0) _running.RemoveAt(i);
                }
                return _running.Count > 0 || _ownerRoutinesLeft > 0;
            }
        }
    }
}
