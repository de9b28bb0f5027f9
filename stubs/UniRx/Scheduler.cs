// Stand-in for UniRx's schedulers: the main thread is the engine loop's thread; work handed to it
// runs in the next frame's Update of a dispatcher behaviour, timers count real time.
using System;
using System.Collections.Concurrent;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Threading;
using UnityEngine;

namespace UniRx
{
    public static class Scheduler
    {
        public static readonly IScheduler MainThread = new MainThreadScheduler();
        /// <summary>
        /// In UniRx, MainThread timers follow Time.timeScale and only this scheduler ignores it;
        /// here both are one instance counting real time.
        /// </summary>
        public static readonly IScheduler MainThreadIgnoreTimeScale = MainThread;
        public static IScheduler ThreadPool => System.Reactive.Concurrency.ThreadPoolScheduler.Instance;
        public static IScheduler Immediate => System.Reactive.Concurrency.ImmediateScheduler.Instance;

        private sealed class MainThreadScheduler : LocalScheduler
        {
            public override IDisposable Schedule<TState>(TState state, TimeSpan dueTime, Func<IScheduler, TState, IDisposable> action)
            {
                var result = new SingleAssignmentDisposable();
                var cancel = new BooleanDisposable();
                Action run = () => { if (!cancel.IsDisposed) result.Disposable = action(this, state); };
                dueTime = dueTime < TimeSpan.Zero ? TimeSpan.Zero : dueTime;
                if (dueTime == TimeSpan.Zero)
                {
                    MainThreadDispatcher.Post(run);
                    return System.Reactive.Disposables.StableCompositeDisposable.Create(cancel, result);
                }
                var timer = new Timer(_ => MainThreadDispatcher.Post(run), null, dueTime, Timeout.InfiniteTimeSpan);
                return System.Reactive.Disposables.StableCompositeDisposable.Create(cancel, result, timer);
            }
        }
    }

    /// <summary>Runs posted work on the engine loop's thread, once per frame.</summary>
    public sealed partial class MainThreadDispatcher : MonoBehaviour
    {
        private static readonly ConcurrentQueue<Action> s_Queue = new ConcurrentQueue<Action>();
        private static MainThreadDispatcher s_Instance;
        private static readonly object s_Lock = new object();

        public static void Initialize()
        {
            lock (s_Lock)
            {
                if (s_Instance != null) return;
                var go = new GameObject("MainThreadDispatcher");
                s_Instance = go.AddComponent<MainThreadDispatcher>();
                DontDestroyOnLoad(go);
            }
        }

        public static void Post(Action action)
        {
            Initialize();
            s_Queue.Enqueue(action);
        }

        public static Coroutine StartCoroutine(System.Collections.IEnumerator routine)
        {
            Initialize();
            return ((MonoBehaviour)s_Instance).StartCoroutine(routine);
        }

        public static void StopCoroutine(Coroutine routine)
        {
            if (s_Instance != null && routine != null) ((MonoBehaviour)s_Instance).StopCoroutine(routine);
        }

        partial void OnUpdateFrame();

        private void Update()
        {
            OnUpdateFrame();
            int count = s_Queue.Count;
            for (int i = 0; i < count && s_Queue.TryDequeue(out Action action); i++)
            {
                try { action(); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }
    }
}
