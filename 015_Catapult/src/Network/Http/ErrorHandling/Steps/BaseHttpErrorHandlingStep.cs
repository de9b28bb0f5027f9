/*
 * Defines the error handling steps that the policy consults. The base class filters by endpoint,
 * then each subclass tests the status code (and, for the banned case, a body error code) and
 * supplies the exception to throw instead. All three concrete steps share priority 0.
 */
using System;
using System.Collections.Generic;
using Catapult.Network.Http.ErrorHandling.Exceptions;

namespace Catapult.Network.Http.ErrorHandling.Steps
{
	public abstract class BaseHttpErrorHandlingStep : IHttpErrorHandlingStep
	{
		/// <summary>
		/// When this is null the step applies to every endpoint; otherwise it applies only to
		/// requests whose Endpoint is in the set.
		/// </summary>
		private readonly HashSet<string> _endpointHashSet;

		public abstract short Priority { get; }

		protected abstract bool CheckToOverrideImpl(HttpErrorResponseException error);

		public abstract Exception CreateOverrideException();

		protected BaseHttpErrorHandlingStep(HashSet<string> endpointHashSet)
		{
			_endpointHashSet = endpointHashSet;
		}
		
		public bool CheckToOverride(HttpErrorResponseException error)
		{
			// The endpoint filter runs before the subclass check, so an endpoint outside the set
			// is rejected even if its status would match.
			if (_endpointHashSet != null && !_endpointHashSet.Contains(error.Request.Endpoint))
			{
				return false;
			}
			
			return CheckToOverrideImpl(error);	
		}
	}
	
	public class PlayerIsBannedHttpErrorHandlingStep : BaseHttpErrorHandlingStep
	{
		public override short Priority => 0;
		
		public PlayerIsBannedHttpErrorHandlingStep(HashSet<string> endpointHashSet = null) : base(endpointHashSet)
		{
		}
		
		protected override bool CheckToOverrideImpl(HttpErrorResponseException error)
		{
			// Needs both a 401 status and a parsed body with error code 201000017. An unparsed
			// body makes the null-conditional yield null, which never equals the code.
			return error.StatusCode == 401
					&& error.ErrorResponseBody?.ErrorCode == 201000017;
		}

		public override Exception CreateOverrideException()
		{
			return new Network.Requests.ErrorHandling.Exceptions.AccountIsBannedException();
		}
	}

	public class RateLimitExceededHttpErrorHandlingStep : BaseHttpErrorHandlingStep
	{
		public override short Priority => 0;

		public RateLimitExceededHttpErrorHandlingStep(HashSet<string> endpointHashSet = null) : base(endpointHashSet) { }

		protected override bool CheckToOverrideImpl(HttpErrorResponseException error)
		{
			return error.StatusCode == 429;
		}

		public override Exception CreateOverrideException()
		{
			return new Network.Requests.ErrorHandling.Exceptions.RateLimitExceededException();
		}
	}

	public class ServiceUnavailableHttpErrorHandlingStep : BaseHttpErrorHandlingStep
	{
		public override short Priority => 0;

		public ServiceUnavailableHttpErrorHandlingStep(HashSet<string> endpointHashSet = null) : base(endpointHashSet) { }

		protected override bool CheckToOverrideImpl(HttpErrorResponseException error)
		{
			return error.StatusCode == 503;
		}

		public override Exception CreateOverrideException()
		{
			return new Network.Requests.ErrorHandling.Exceptions.ServiceUnavailableException();
		}
	}
}
