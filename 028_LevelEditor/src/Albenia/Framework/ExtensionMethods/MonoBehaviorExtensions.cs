using System.Collections;
using UnityEngine;

namespace Albenia.Framework.ExtensionMethods
{
    public static class MonoBehaviorExtensions
    {
        /// <summary>
        /// A coroutine that hands back a result: the last value of type T the routine yields becomes
        /// Value; every other yield is passed on to the engine. Yield Routine to wait for it.
        /// </summary>
        public class Coroutine<T>
        {
            public T Value { get; private set; }
            public Coroutine Routine { get; private set; }

            internal Coroutine(MonoBehaviour owner, IEnumerator target)
            {
                Routine = owner.StartCoroutine(Run(target));
            }

            private IEnumerator Run(IEnumerator target)
            {
                while (target.MoveNext())
                {
                    if (target.Current is T value)
                    {
                        Value = value;
                    }
                    else
                    {
                        yield return target.Current;
                    }
                }
            }
        }

        public static Coroutine<T> StartCoroutine<T>(this MonoBehaviour owner, IEnumerator coroutine)
        {
            return new Coroutine<T>(owner, coroutine);
        }
    }
}
