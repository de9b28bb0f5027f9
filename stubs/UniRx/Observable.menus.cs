// Stand-in for UniRx's destroy-bound operator, handed on to System.Reactive.
using System;
using UnityEngine;
using Rx = System.Reactive.Linq.Observable;

namespace UniRx
{
    public static partial class Observable
    {
        /// <summary>Passes the source's values on until the component's game object is destroyed.</summary>
        public static IObservable<T> TakeUntilDestroy<T>(this IObservable<T> source, Component target)
        {
            if (target == null) return Empty<T>();
            var trigger = target.GetComponent<ObservableDestroyTrigger>() ?? target.gameObject.AddComponent<ObservableDestroyTrigger>();
            return Rx.TakeUntil(source, trigger.Destroyed);
        }
    }

    /// <summary>Raises its stream once when its game object is destroyed.</summary>
    public sealed class ObservableDestroyTrigger : MonoBehaviour
    {
        private readonly System.Reactive.Subjects.Subject<Unit> m_Destroyed = new System.Reactive.Subjects.Subject<Unit>();
        internal IObservable<Unit> Destroyed => m_Destroyed;
        private void OnDestroy() => m_Destroyed.OnNext(Unit.Default);
    }
}
