/*
 * Runs a repeating coroutine that waits an interval supplied by the caller and then holds until
 * refreshing is allowed and the gateway connection is Connected. It then runs the caller's refresh
 * routine and starts over. Start wraps the loop in a UniRx subscription that reports errors to the
 * error callback. Stop disposes that subscription, and Start calls Stop first, so each instance
 * runs at most one loop.
 */
using Catapult;
using Catapult.Network.Gateway;
using Rennelor.Tools.Utils;
using System;
using System.Collections;
using UniRx;
using UnityEngine;

namespace BrisaRa.CatapultServices
{
    public class RefreshTimer : IDisposable
    {
        /// <summary>
        /// The loop checks this every second after each wait. While it is false, no refresh
        /// happens, and since it starts false, a caller must set it before the first refresh.
        /// </summary>
        public bool CanRefresh { get; set; } = false;

        private string _name;
        private Func<TimeSpan> _getWaitTime;
        private Func<IEnumerator> _onRefresh;
        private Action<Exception> _onError;

        private IDisposable _disposable;

        private bool _verbose = false;

        public RefreshTimer(string name, Func<TimeSpan> getWaitTime, Func<IEnumerator> onRefresh, Action<Exception> onError)
        {
            _name = name;
            _getWaitTime = getWaitTime;
            _onRefresh = onRefresh;
            _onError = onError;
        }

        public RefreshTimer SetVerbose(bool verbose)
        {
            _verbose = verbose;

            return this;
        }

        public void Start()
        {
            Stop();

            // An exception inside the loop or the refresh routine reaches _onError through this
            // subscription, and the loop is not restarted here.
            _disposable = Observable.FromCoroutine(() => RefreshLoopRoutine())
                                    .SubscribeWithOnError(_onError);
        }

        public void Stop()
        {
            if (_disposable != null)
            {
                _disposable.Dispose();
                _disposable = null;
            }
        }

        public void Restart()
        {
            Stop();
            Start();
        }

        private IEnumerator RefreshLoopRoutine()
        {
            while (true)
            {
                // The delegate is called again on every cycle, so a changed interval takes effect
                // from the next wait.
                yield return CoroutineUtils.WaitForSecondsRealtime.Get((float) _getWaitTime().TotalSeconds);

                while (!CanRefresh || CatapultGatewayConnection.Instance.CurrentState != CatapultGatewayConnection.State.Connected)
                {
                    VerboseLog("Can't refresh or not connected, waiting until next check.");

                    yield return CoroutineUtils.WaitForSecondsRealtime.Get(1f); // Check every second.
                }

                // Yielding the refresh enumerator runs it inside this loop, so the next wait
                // starts only after it finishes. A null delegate yields null, which waits one
                // frame.
                yield return _onRefresh?.Invoke();
            }
        }

        public void Dispose()
        {
            Stop();
        }

        private void VerboseLog(object msg)
        {
            if (_verbose)
            {
                Debug.Log($"[{nameof(RefreshTimer)}_{_name}] {msg}");
            }
        }
    }
}
