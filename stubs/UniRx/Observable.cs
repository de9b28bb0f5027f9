// Stand-in for UniRx's Observable operators the scripts call, handed on to System.Reactive.
using System;
using System.Reactive.Concurrency;
using System.Threading.Tasks;
using Rx = System.Reactive.Linq.Observable;

namespace UniRx
{
    public static partial class Observable
    {
        public static IObservable<T> Create<T>(Func<IObserver<T>, IDisposable> subscribe) => Rx.Create(subscribe);
        public static IObservable<T> Throw<T>(Exception error) => Rx.Throw<T>(error);
        public static IObservable<T> Return<T>(T value) => Rx.Return(value, System.Reactive.Concurrency.ImmediateScheduler.Instance);
        public static IObservable<Unit> ReturnUnit() => Return(Unit.Default);
        public static IObservable<T> Never<T>() => Rx.Never<T>();
        public static IObservable<T> Empty<T>() => Rx.Empty<T>(System.Reactive.Concurrency.ImmediateScheduler.Instance);
        public static IObservable<long> Timer(TimeSpan dueTime) => Rx.Timer(dueTime, Scheduler.MainThread);
        public static IObservable<long> Timer(TimeSpan dueTime, IScheduler scheduler) => Rx.Timer(dueTime, scheduler);

        /// <summary>Resubscribes to the source each time it completes; stops on an error or when the source completes without a value.</summary>
        public static IObservable<T> RepeatSafe<T>(this IObservable<T> source)
        {
            return Rx.Create<T>(observer =>
            {
                var serial = new System.Reactive.Disposables.SerialDisposable();
                void SubscribeOnce()
                {
                    bool gotValue = false;
                    serial.Disposable = source.Subscribe(
                        v => { gotValue = true; observer.OnNext(v); },
                        observer.OnError,
                        () => { if (gotValue) SubscribeOnce(); else observer.OnCompleted(); });
                }
                SubscribeOnce();
                return serial;
            });
        }

        public static IObservable<T> ObserveOnMainThread<T>(this IObservable<T> source) => Rx.ObserveOn(source, Scheduler.MainThread);

        /// <summary>Waits for the source's last value, then continues with the observable made from it.</summary>
        public static IObservable<TR> ContinueWith<T, TR>(this IObservable<T> source, Func<T, IObservable<TR>> selector)
            => Rx.SelectMany(Rx.TakeLast(source, 1), selector);

        public static IObservable<TR> ContinueWith<T, TR>(this IObservable<T> source, IObservable<TR> other)
            => ContinueWith(source, _ => other);

        public static IObservable<T> DoOnError<T>(this IObservable<T> source, Action<Exception> onError) => Rx.Do(source, _ => { }, onError);

        /// <summary>Runs the action when the subscription is disposed before the source terminated.</summary>
        public static IObservable<T> DoOnCancel<T>(this IObservable<T> source, Action onCancel)
        {
            return Rx.Create<T>(observer =>
            {
                bool terminated = false;
                var sub = source.Subscribe(observer.OnNext,
                    e => { terminated = true; observer.OnError(e); },
                    () => { terminated = true; observer.OnCompleted(); });
                return System.Reactive.Disposables.Disposable.Create(() =>
                {
                    sub.Dispose();
                    if (!terminated) onCancel();
                });
            });
        }

        public static IObservable<T> Catch<T, TException>(this IObservable<T> source, Func<TException, IObservable<T>> handler) where TException : Exception
            => Rx.Catch(source, handler);

        public static IObservable<T> Do<T>(this IObservable<T> source, Action<T> onNext) => Rx.Do(source, onNext);
        public static IObservable<T> Do<T>(this IObservable<T> source, Action<T> onNext, Action<Exception> onError) => Rx.Do(source, onNext, onError);
        public static IObservable<T> Where<T>(this IObservable<T> source, Func<T, bool> predicate) => Rx.Where(source, predicate);
        public static IObservable<TR> Select<T, TR>(this IObservable<T> source, Func<T, TR> selector) => Rx.Select(source, selector);
        public static IObservable<T> First<T>(this IObservable<T> source) => Rx.Take(source, 1).Concat(Rx.Defer(() => Rx.Throw<T>(new InvalidOperationException("sequence is empty"))));
        public static IObservable<T> Take<T>(this IObservable<T> source, int count) => Rx.Take(source, count);
        public static IObservable<T> Timeout<T>(this IObservable<T> source, TimeSpan dueTime, IScheduler scheduler) => Rx.Timeout(source, dueTime, scheduler);
        public static IObservable<TR> OfType<T, TR>(this IObservable<T> source) => Rx.OfType<TR>(Rx.Select(source, v => (object)v));

        private static IObservable<T> Concat<T>(this IObservable<T> first, IObservable<T> second) => Rx.Concat(first, second);

        public static IObservable<Unit> ToObservable(this Task task, IScheduler scheduler)
            => Rx.ObserveOn(Rx.Select(Rx.FromAsync(() => task), _ => Unit.Default), scheduler);

        public static IObservable<T> ToObservable<T>(this Task<T> task, IScheduler scheduler)
            => Rx.ObserveOn(Rx.FromAsync(() => task), scheduler);
    }
}

namespace UniRx
{
    public static class ObservableCastExtensions
    {
        /// <summary>
        /// Only an IObservable&lt;object&gt; can be cast here, while UniRx's Cast takes the
        /// source's element type as its own type argument.
        /// </summary>
        public static IObservable<TResult> Cast<TResult>(this IObservable<object> source) => System.Reactive.Linq.Observable.Cast<TResult>(source);
    }
}
