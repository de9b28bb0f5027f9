// Stand-in for the engine's main-thread synchronization context: what is posted to it (an await's continuation, an
// exception escaping an async void method) waits for the frame loop, which runs it on the loop's thread; what it throws is logged.
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace UnityEngine
{
    internal sealed class UnitySynchronizationContext : SynchronizationContext
    {
        private readonly ConcurrentQueue<(SendOrPostCallback callback, object state)> _posted = new ConcurrentQueue<(SendOrPostCallback, object)>();

        public override void Post(SendOrPostCallback d, object state) => _posted.Enqueue((d, state));

        /// <summary>Runs what was posted before this frame's turn came; what those post in turn waits for the next frame.</summary>
        internal void ExecuteTasks()
        {
            for (int count = _posted.Count; count > 0 && _posted.TryDequeue(out var posted); count--)
            {
                try
                {
                    posted.callback(posted.state);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }
}
