// Stand-in for UniRx's Observable.Start, handed on to System.Reactive (runs the function on a pool thread).
using System;
using System.Reactive.Concurrency;
using Rx = System.Reactive.Linq.Observable;

namespace UniRx
{
    public static partial class Observable
    {
        public static IObservable<T> Start<T>(Func<T> function) => Rx.Start(function, TaskPoolScheduler.Default);
    }
}
