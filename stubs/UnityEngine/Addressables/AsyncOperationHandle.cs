// Stand-in for the addressables operation handles: an operation runs to Succeeded or Failed, tells its Completed
// listeners (at once when already done, as in the engine), can be yielded in a coroutine or awaited, and is released.
using System;
using System.Collections;
using System.Threading.Tasks;

namespace UnityEngine.ResourceManagement.AsyncOperations
{
    public enum AsyncOperationStatus { None = 0, Succeeded = 1, Failed = 2 }

    internal sealed class AsyncOp
    {
        internal AsyncOperationStatus Status;
        internal object Result;
        internal Exception Exception;
        internal bool Released;
        internal string DebugName = string.Empty;
        internal event Action<AsyncOp> Done;
        private readonly TaskCompletionSource<object> m_Task = new TaskCompletionSource<object>(TaskCreationOptions.RunContinuationsAsynchronously);

        internal bool IsDone => Status != AsyncOperationStatus.None;
        internal Task<object> Task => m_Task.Task;

        internal void Finish(AsyncOperationStatus status, object result, Exception exception)
        {
            if (IsDone) return;
            Status = status;
            Result = result;
            Exception = exception;
            if (exception != null) Debug.LogError($"{DebugName}: {exception.Message}");
            m_Task.TrySetResult(result);
            Done?.Invoke(this);
            Done = null;
        }

        internal void OnDone(Action<AsyncOp> callback)
        {
            if (IsDone) callback(this); else Done += callback;
        }
    }

    public struct AsyncOperationHandle : IEnumerator, IEquatable<AsyncOperationHandle>
    {
        internal readonly AsyncOp m_Op;
        internal AsyncOperationHandle(AsyncOp op) { m_Op = op; }

        private AsyncOp Op { get { if (m_Op == null || m_Op.Released) throw new Exception("Attempting to use an invalid operation handle"); return m_Op; } }
        public bool IsValid() => m_Op != null && !m_Op.Released;
        public AsyncOperationStatus Status => Op.Status;
        public object Result => Op.Result;
        public bool IsDone => !IsValid() || m_Op.IsDone;
        public Exception OperationException => Op.Exception;
        /// <summary>
        /// This gives only 0 or 1, whereas Unity also reports progress in between.
        /// </summary>
        public float PercentComplete => Op.IsDone ? 1f : 0f;
        public string DebugName => IsValid() ? m_Op.DebugName : "InvalidHandle";
        public Task<object> Task => Op.Task;
        public event Action<AsyncOperationHandle> Completed
        {
            add { var self = this; Op.OnDone(_ => value(self)); }
            // Removing a listener does nothing here, whereas Unity takes it off the event.
            remove { }
        }
        public AsyncOperationHandle<T> Convert<T>() => new AsyncOperationHandle<T>(m_Op);
        /// <summary>
        /// This returns the current result without blocking, so an unfinished operation such as a
        /// loading scene gives null, whereas Unity blocks until it completes.
        /// </summary>
        public object WaitForCompletion() => Result;

        object IEnumerator.Current => null;
        bool IEnumerator.MoveNext() => !IsDone;
        void IEnumerator.Reset() { }
        public bool Equals(AsyncOperationHandle other) => m_Op == other.m_Op;
        public override bool Equals(object obj) => obj is AsyncOperationHandle h && Equals(h);
        public override int GetHashCode() => m_Op?.GetHashCode() ?? 0;
    }

    public struct AsyncOperationHandle<TObject> : IEnumerator, IEquatable<AsyncOperationHandle<TObject>>
    {
        internal readonly AsyncOp m_Op;
        internal AsyncOperationHandle(AsyncOp op) { m_Op = op; }

        private AsyncOp Op { get { if (m_Op == null || m_Op.Released) throw new Exception("Attempting to use an invalid operation handle"); return m_Op; } }
        public bool IsValid() => m_Op != null && !m_Op.Released;
        public AsyncOperationStatus Status => Op.Status;
        public TObject Result => Op.Result is TObject t ? t : default;
        public bool IsDone => !IsValid() || m_Op.IsDone;
        public Exception OperationException => Op.Exception;
        public float PercentComplete => Op.IsDone ? 1f : 0f;
        public string DebugName => IsValid() ? m_Op.DebugName : "InvalidHandle";
        public Task<TObject> Task
        {
            get
            {
                AsyncOp op = Op;
                return op.Task.ContinueWith(t => t.Result is TObject r ? r : default, TaskContinuationOptions.ExecuteSynchronously);
            }
        }
        public event Action<AsyncOperationHandle<TObject>> Completed
        {
            add { var self = this; Op.OnDone(_ => value(self)); }
            remove { }
        }
        public event Action<AsyncOperationHandle> CompletedTypeless
        {
            add { var self = new AsyncOperationHandle(m_Op); Op.OnDone(_ => value(self)); }
            remove { }
        }
        public TObject WaitForCompletion() => Result;

        public static implicit operator AsyncOperationHandle(AsyncOperationHandle<TObject> obj) => new AsyncOperationHandle(obj.m_Op);

        object IEnumerator.Current => Result;
        bool IEnumerator.MoveNext() => !IsDone;
        void IEnumerator.Reset() { }
        public bool Equals(AsyncOperationHandle<TObject> other) => m_Op == other.m_Op;
        public override bool Equals(object obj) => obj is AsyncOperationHandle<TObject> h && Equals(h);
        public override int GetHashCode() => m_Op?.GetHashCode() ?? 0;
    }
}
