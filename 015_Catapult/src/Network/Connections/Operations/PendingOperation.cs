/*
 * Tracks one request that is waiting for its response: the request, its ids, the AsyncSubject that
 * will receive the reply and the UTC start time. BeginTimeout arms a main-thread timer that fails
 * the subject with RequestTimeoutException, and Dispose cancels that timer.
 */
using System;
using Catapult.Network.Exceptions;
using Catapult.Protocol;
using UniRx;

namespace Catapult.Network.Connections.Operations
{
	public class PendingOperation : IDisposable
	{
		public readonly Message Request;
		public readonly Guid RequestId;
		public readonly Guid? ActivityId;
		public readonly AsyncSubject<Message> TCS;
		public readonly DateTime StartTime;

		private IDisposable _timeoutSubscription;

		public PendingOperation(Message request, Guid requestId, Guid? activityId, AsyncSubject<Message> tcs)
		{
			Request = request;
			RequestId = requestId;
			ActivityId = activityId;
			TCS = tcs;
			StartTime = DateTime.UtcNow;
		}

		public void BeginTimeout(TimeSpan timeout)
		{
			// MainThreadIgnoreTimeScale keeps the timeout in real time even when the game's time
			// scale is changed or set to zero.
			_timeoutSubscription = Observable.Timer(timeout, Scheduler.MainThreadIgnoreTimeScale)
				                         .Subscribe(_ => TCS.OnError(new RequestTimeoutException(Request, new TimeoutException())));
		}

		public void Dispose()
		{
			if (_timeoutSubscription != null)
			{
				_timeoutSubscription.Dispose();
				// Clearing the field makes repeated Dispose calls do nothing.
				_timeoutSubscription = null;
			}
		}
	}
}
