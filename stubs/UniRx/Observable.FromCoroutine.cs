// Stand-in for UniRx's coroutine-to-observable operator: runs the routine on the main-thread dispatcher and completes after it.
using System;
using System.Collections;
using System.Threading;
using Rx = System.Reactive.Linq.Observable;

namespace UniRx
{
    public static partial class Observable
    {
        public static IObservable<Unit> FromCoroutine(Func<IEnumerator> coroutine, bool publishEveryYield = false) =>
            FromCoroutine(_ => coroutine(), publishEveryYield);

        public static IObservable<Unit> FromCoroutine(Func<CancellationToken, IEnumerator> coroutine, bool publishEveryYield = false)
        {
            return Rx.Create<Unit>(observer =>
            {
                var cancel = new CancellationTokenSource();
                UnityEngine.Coroutine running = MainThreadDispatcher.StartCoroutine(Run(coroutine(cancel.Token), observer, publishEveryYield, cancel.Token));
                return System.Reactive.Disposables.Disposable.Create(() =>
                {
                    cancel.Cancel();
                    MainThreadDispatcher.StopCoroutine(running);
                });
            });
        }

        private static IEnumerator Run(IEnumerator routine, IObserver<Unit> observer, bool publishEveryYield, CancellationToken token)
        {
            while (true)
            {
                bool more;
                try { more = routine.MoveNext(); }
                catch (Exception e) { observer.OnError(e); yield break; }
                if (token.IsCancellationRequested) yield break;
                if (!more) break;
                if (publishEveryYield) observer.OnNext(Unit.Default);
                yield return routine.Current;
            }
            if (!publishEveryYield) observer.OnNext(Unit.Default);
            observer.OnCompleted();
        }
    }
}
