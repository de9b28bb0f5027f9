/*
 * Picks a replacement exception for an HTTP error by asking a priority-ordered list of steps in
 * turn; the first step that matches supplies the exception, and null means the original error
 * stands.
 */
using System;
using System.Collections.Generic;
using Catapult.Network.Http.ErrorHandling.Exceptions;
using Catapult.Network.Http.ErrorHandling.Steps;

namespace Catapult.Network.Http.ErrorHandling
{
	public class HttpErrorHandlingPolicy
	{
		public static HttpErrorHandlingPolicy None = new HttpErrorHandlingPolicy(null);

		private readonly List<IHttpErrorHandlingStep> _steps;

		public HttpErrorHandlingPolicy(List<IHttpErrorHandlingStep> steps) {
			// Sorts the caller's list in place, highest Priority first. List.Sort is unstable, so
			// steps with equal priority may not keep their given order.
			steps?.Sort(CompareErrorHandlingSteps);
			_steps = steps;
		}	
		
		public Exception CheckStepsToOverrideError(HttpErrorResponseException httpError)
		{
			if (_steps == null)
			{
				return null;
			}

			for (int i = 0, length = _steps.Count; i < length; i++) 
			{
				var step = _steps[i];
				if (step.CheckToOverride(httpError))
				{
					return step.CreateOverrideException();
				}
			}

			return null;
		}

		private int CompareErrorHandlingSteps(IHttpErrorHandlingStep stepA, IHttpErrorHandlingStep stepB)
		{
			if (stepA.Priority == stepB.Priority)
			{
				return 0;
			}

			return stepA.Priority > stepB.Priority ? -1 : 1;
		}
	}
}
