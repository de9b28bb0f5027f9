// Stand-in for the UniRx operators the client's services and popups call, handed on to System.Reactive.
using System;
using System.Collections.Generic;
using UnityEngine;
using Rx = System.Reactive.Linq.Observable;

namespace UniRx
{
    public static partial class Observable
    {
        public static IObservable<Unit> AsUnitObservable<T>(this IObservable<T> source) => Rx.Select(source, _ => Unit.Default);

        /// <summary>Runs onTerminate when the source errors or completes, before passing either on.</summary>
        public static IObservable<T> DoOnTerminate<T>(this IObservable<T> source, Action onTerminate) =>
            Rx.Do(source, _ => { }, _ => onTerminate(), onTerminate);

        /// <summary>Subscribes to the sources one after another.</summary>
        public static IObservable<T> Concat<T>(this IEnumerable<IObservable<T>> sources) => Rx.Concat(sources);

        public static System.Reactive.Subjects.AsyncSubject<T> GetAwaiter<T>(this IObservable<T> source) => Rx.GetAwaiter(source);

        public static ObservableYieldInstruction<T> ToYieldInstruction<T>(this IObservable<T> source, bool throwOnError = true) =>
            new ObservableYieldInstruction<T>(source, throwOnError);
    }

    /// <summary>A coroutine waits on it until the source ends; it then holds the last value or the error.</summary>
    public class ObservableYieldInstruction<T> : CustomYieldInstruction, IDisposable
    {
        private readonly bool _throwOnError;
        private readonly IDisposable _subscription;
        private bool _done;

        public ObservableYieldInstruction(IObservable<T> source, bool throwOnError)
        {
            _throwOnError = throwOnError;
            _subscription = source.Subscribe(v => { Result = v; HasResult = true; }, e => { Error = e; _done = true; }, () => _done = true);
        }

        public T Result { get; private set; }
        public bool HasResult { get; private set; }
        public Exception Error { get; private set; }
        public bool HasError => Error != null;
        public bool IsDone => _done;

        public override bool keepWaiting
        {
            get
            {
                if (_done && HasError && _throwOnError) throw Error;
                return !_done;
            }
        }

        public void Dispose() => _subscription.Dispose();
    }
}
