/*
 * Snapshot of a PendingOperation taken when that operation timed out. It keeps the request and its
 * ids, plus the UTC time at which the snapshot was made.
 */
using System;
using Catapult.Network.Exceptions;
using Catapult.Protocol;

namespace Catapult.Network.Connections.Operations
{
	public class TimedOutOperation
	{
		public readonly Message Request;
		public readonly Guid RequestId;
		public readonly Guid? ActivityId;
		public readonly DateTime TimeoutTime;

		public TimedOutOperation(PendingOperation pendingOperation)
		{
			Request = pendingOperation.Request;
			RequestId = pendingOperation.RequestId;
			ActivityId = pendingOperation.ActivityId;
			TimeoutTime = DateTime.UtcNow;
		}

		/// <summary>
		/// True only when both operations carry an activity id, the ids match, and the other
		/// operation is a different request. For example, timed-out A and pending B in the same
		/// activity X give true, while A compared with its own pending operation gives false.
		/// </summary>
		public bool SharesActivityIdWith(PendingOperation otherOperation)
		{
			return
				ActivityId != null &&
				otherOperation.RequestId != RequestId &&
				otherOperation.ActivityId != null &&
				otherOperation.ActivityId.Value == ActivityId;
		}
	}
}
