using System;
using UniRx;

namespace Catapult
{
    public static class ObservableExtensions
    {
        /// <summary>
        /// An onNext that drops the value, for subscriptions that only care about the error.
        /// </summary>
        public static void Ignore<T>(T value)
        {
        }

        /// <summary>
        /// Subscribes for the error only; values and completion are ignored.
        /// </summary>
        public static IDisposable SubscribeWithOnError<T>(this IObservable<T> source, Action<Exception> onError)
        {
            return source.Subscribe(_ => { }, onError);
        }

        /// <summary>
        /// Subscribes for the end only: onError when the source fails, onCompleted when it completes; values are ignored.
        /// </summary>
        public static IDisposable SubscribeWithOnTerminate<T>(this IObservable<T> source, Action<Exception> onError, Action onCompleted)
        {
            return source.Subscribe(_ => { }, onError, onCompleted);
        }

        /// <summary>
        /// Runs onError when the source fails and onCompleted when it completes, before passing either on.
        /// </summary>
        public static IObservable<T> DoOnTerminate<T>(this IObservable<T> source, Action<Exception> onError, Action onCompleted)
        {
            return Observable.Create<T>(observer => source.Subscribe(
                observer.OnNext,
                e => { onError(e); observer.OnError(e); },
                () => { onCompleted(); observer.OnCompleted(); }));
        }

    }
}

namespace Catapult.Utils
{
    public static class ByteSizeExtensions
    {
        public static float BytesToKilobytes(this int bytes)
        {
            return bytes / 1024f;
        }
    }
}
