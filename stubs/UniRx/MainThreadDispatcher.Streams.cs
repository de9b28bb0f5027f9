// Stand-in for UniRx's dispatcher streams: the frame's update, the application's focus changes, and which thread is the main one.
using System;
using System.Reactive.Subjects;
using System.Threading;

namespace UniRx
{
    public sealed partial class MainThreadDispatcher
    {
        private static readonly Subject<Unit> s_Update = new Subject<Unit>();
        private static readonly Subject<bool> s_Focus = new Subject<bool>();
        private static int s_MainThreadId = -1;

        /// <summary>True on the thread the dispatcher runs its frames on (before the first frame, the thread that asks first).</summary>
        public static bool IsInMainThread
        {
            get
            {
                Interlocked.CompareExchange(ref s_MainThreadId, Thread.CurrentThread.ManagedThreadId, -1);
                return s_MainThreadId == Thread.CurrentThread.ManagedThreadId;
            }
        }

        public static IObservable<Unit> UpdateAsObservable()
        {
            Initialize();
            return s_Update;
        }

        public static IObservable<bool> OnApplicationFocusAsObservable()
        {
            Initialize();
            return s_Focus;
        }

        partial void OnUpdateFrame()
        {
            s_MainThreadId = Thread.CurrentThread.ManagedThreadId;
            s_Update.OnNext(Unit.Default);
        }

        private void OnApplicationFocus(bool focus) => s_Focus.OnNext(focus);
    }
}
