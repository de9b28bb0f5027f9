// Stand-in for more of UniRx's operators (the platform part's calls), handed on to System.Reactive; time-based ones run on the main-thread scheduler.
using System;
using Rx = System.Reactive.Linq.Observable;

namespace UniRx
{
    public static partial class Observable
    {
        public static IObservable<long> Interval(TimeSpan period) => Rx.Interval(period, Scheduler.MainThread);
        public static IObservable<T> Defer<T>(Func<IObservable<T>> observableFactory) => Rx.Defer(observableFactory);
        /// <summary>Emits once at the start of the next engine frame, then completes; nothing if disposed first.</summary>
        public static IObservable<Unit> NextFrame() => Rx.Create<Unit>(observer =>
        {
            bool disposed = false;
            UnityEngine.EngineLoop.OnNextFrame(() =>
            {
                if (disposed) return;
                observer.OnNext(Unit.Default);
                observer.OnCompleted();
            });
            return () => disposed = true;
        });

        public static IObservable<T> TakeWhile<T>(this IObservable<T> source, Func<T, bool> predicate) => Rx.TakeWhile(source, predicate);

        /// <summary>Completes instead of erroring when the source fails with the given exception type, after running the handler.</summary>
        public static IObservable<T> CatchIgnore<T, TException>(this IObservable<T> source, Action<TException> errorAction) where TException : Exception
            => Rx.Catch<T, TException>(source, e => { errorAction(e); return Rx.Empty<T>(); });
    }
}
