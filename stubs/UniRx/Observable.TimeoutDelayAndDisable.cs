// Stand-in for more of UniRx's operators, handed on to System.Reactive; time-based ones run on the main-thread scheduler.
using System;
using System.Collections;
using UnityEngine;
using Rx = System.Reactive.Linq.Observable;

namespace UniRx
{
    public static partial class Observable
    {
        public static IObservable<T> CreateWithState<T, TState>(TState state, Func<TState, IObserver<T>, IDisposable> subscribe)
            => Rx.Create<T>(observer => subscribe(state, observer));

        public static IObservable<T> Timeout<T>(this IObservable<T> source, TimeSpan dueTime) => Rx.Timeout(source, dueTime, Scheduler.MainThread);
        public static IObservable<T> Delay<T>(this IObservable<T> source, TimeSpan dueTime) => Rx.Delay(source, dueTime, Scheduler.MainThread);
        public static IObservable<T> DoOnCompleted<T>(this IObservable<T> source, Action onCompleted) => Rx.Do(source, _ => { }, onCompleted);
        public static IObservable<Unit> ToObservable(this IEnumerator coroutine, bool publishEveryYield = false) => FromCoroutine(() => coroutine, publishEveryYield);

        /// <summary>Passes the source's values on until the component's behaviour is disabled (or destroyed).</summary>
        public static IObservable<T> TakeUntilDisable<T>(this IObservable<T> source, Component target)
        {
            if (target == null) return Empty<T>();
            var trigger = target.GetComponent<ObservableDisableTrigger>() ?? target.gameObject.AddComponent<ObservableDisableTrigger>();
            return Rx.TakeUntil(source, trigger.Disabled);
        }
    }

    /// <summary>Raises its stream once each time its game object is disabled or destroyed.</summary>
    public sealed class ObservableDisableTrigger : MonoBehaviour
    {
        private readonly System.Reactive.Subjects.Subject<Unit> m_Disabled = new System.Reactive.Subjects.Subject<Unit>();
        internal IObservable<Unit> Disabled => m_Disabled;
        private void OnDisable() => m_Disabled.OnNext(Unit.Default);
        private void OnDestroy() => m_Disabled.OnNext(Unit.Default);
    }
}
