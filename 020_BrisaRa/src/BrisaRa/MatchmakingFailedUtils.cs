using System;
using Catapult.Network.Exceptions;
using Catapult.Network.Requests.ErrorHandling.Exceptions;
using FG.Common.Network.Matchmaking.Messages;

namespace BrisaRa
{
	/// <summary>
	/// Maps matchmaking errors to failure reasons, and failure reasons to analytics labels.
	/// </summary>
	public static class MatchmakingFailedUtils
	{
		public static MatchmakingFailedReason FindMatchmakingFailedReasonFromError(Exception error)
		{

			// Any error not matched below, including an ErrorResultException without a server
			// code, falls back to JoinRequestFailed.
			MatchmakingFailedReason reason = MatchmakingFailedReason.JoinRequestFailed;
			if (error is MaintenanceModeException)
			{
				reason = MatchmakingFailedReason.MatchmakingDisabled;
			}
			else if (error is MatchmakingAuthTokenRetrievalFailureException)
			{
				reason = MatchmakingFailedReason.AuthError;
			}
			else if (error is ErrorResultException errResult && errResult.ServerCode.HasValue)
			{
				// None of these errors should be retryable.
				switch (errResult.ServerCode.Value)
				{
					// HTTP 403
					// Submitting MMR values is currently disabled.
					case 900_001_006:
					// Matchmaking is currently disabled.
					case 900_001_007:
						reason = MatchmakingFailedReason.MatchmakingDisabled;
						break;
					// HTTP 404 
					// The MMR submission is for an account that has not made a TFP request to play
					// fall guys.
					case 900_001_013:
						reason = MatchmakingFailedReason.AccountIsBanned;
						break;
					// When matchmaking is throttled
					case 905_000_000:
						reason = MatchmakingFailedReason.RejectedDueToThrottling;
						break;

					// HTTP 400
					//The submitted show does not contain any teams
					case 900_001_014:
					//Decide to join a delayable show
					case 908_000_000:
						reason = MatchmakingFailedReason.RejectedDueToInvalidShow;
						break;
				}
			}

			// Shared retry logic at a higher level as well as cloud alarms are already handling logging
			// Unity clutters up the log with stack traces without us having to write an additional message

			UnityEngine.Debug.LogWarningFormat("Failed to join matchmaking");
			// The warning is logged on every call, whatever the reason found.
			return reason;
		}




		/// <summary>
		/// Reasons with no case, such as MatchmakingCancelledByServerRequest if added later, log a
		/// warning and map to Unknown.
		/// </summary>
		public static FailedMatchmakingResult.Reasons GetReasonForFailure(MatchmakingFailedReason catapultReason)
		{
			switch (catapultReason)
			{
				case MatchmakingFailedReason.JoinRequestFailed:
					return FailedMatchmakingResult.Reasons.JoinMatchmakingFailed;
				case MatchmakingFailedReason.MatchmakingCancelledByUser:
					return FailedMatchmakingResult.Reasons.CancelledByUser;
				case MatchmakingFailedReason.MatchmakingCancelledByServer:
					return FailedMatchmakingResult.Reasons.CancelledByServer;
				case MatchmakingFailedReason.MatchmakingDisabled:
					return FailedMatchmakingResult.Reasons.MatchmakingDisabled;
				case MatchmakingFailedReason.AccountIsBanned:
					return FailedMatchmakingResult.Reasons.AccountIsBanned;
				case MatchmakingFailedReason.RejectedDueToThrottling:
					return FailedMatchmakingResult.Reasons.RejectedDueToThrottling;
				case MatchmakingFailedReason.RejectedDueToInvalidShow:
					return FailedMatchmakingResult.Reasons.RejectedDueToInvalidShow;
				case MatchmakingFailedReason.Disconnected:
					return FailedMatchmakingResult.Reasons.Disconnected;
				case MatchmakingFailedReason.AuthError:
					return FailedMatchmakingResult.Reasons.AuthError;
			}
			UnityEngine.Debug.LogWarning($"Unhandled FailedReason: {catapultReason}");
			return FailedMatchmakingResult.Reasons.Unknown;

		}

		/// <summary>
		/// Returns Unknown when the message or its payload is null, or when the code has no case.
		/// </summary>
		public static FailedMatchmakingResult.Reasons GetReasonsForFNFailure(ErrorMessageDto errorMessage)
		{
			if (errorMessage != null && errorMessage.Payload != null)
			{
				// int.Parse throws on a null or non-numeric code, so a malformed payload raises
				// rather than returning Unknown.
				var code = int.Parse(errorMessage.Payload.Code);
				UnityEngine.Debug.LogError("Error messagereceived from FN-MMS.");

				// The FN-MMS error codes are in the 4xxx range, i.e. 4hcc. h defines the group
				// (e.g. 4100 is auth error, 4200 is party error), cc defines the specific error.
				switch (code)
				{
					case 4101:
					case 4102:
					case 4103:
					case 4104:
					case 4105:
					case 4106:
					case 4107:
					case 4108:
					case 4109:
					case 4110:
						return FailedMatchmakingResult.Reasons.FNAuthError;
					case 4201:
						return FailedMatchmakingResult.Reasons.FNPartyTimeout;
					case 4202:
						return FailedMatchmakingResult.Reasons.CancelledByUser;
					case 4203:
					case 4204:
					case 4205:
					case 4206:
					case 4207:
					case 4208:
					case 4209:
					case 4210:
					case 4211:
					case 4212:
					case 4301:
					case 4303:
					case 4307:
					case 4308:
					case 4309:
					case 4310:
					case 4311:
					case 4312:
					case 4313:
					case 4315:
					case 4401:
					case 4403:
						return FailedMatchmakingResult.Reasons.FNGenericError;
					case 4402:
						return FailedMatchmakingResult.Reasons.FNNoAvailableSession;
					// Codes inside the 4xxx range but not listed, such as 4302 or 4314, also end
					// up here.
					default:
						return FailedMatchmakingResult.Reasons.Unknown;
				}
			}

			return FailedMatchmakingResult.Reasons.Unknown;
		}

		/// <summary>
		/// The exception is ignored; every MS failure gets the same non-retry reason.
		/// </summary>
		public static FailedMatchmakingResult.Reasons GetReasonsForMSFailure(Exception errorMessage)
		{
			// Currently onlly potenial network failure reason
			return FailedMatchmakingResult.Reasons.MSGenericNonRetryError;
		}

		/// <summary>
		/// Reasons without a case, including FNAuthError, FNGenericError, CancelledByUser and
		/// Unknown, share the "unspecified_matchmaking_error" label.
		/// </summary>
		public static string GetTrackingErrorReasonsFromMatchmakingReasons(FailedMatchmakingResult.Reasons reason)
		{
			switch (reason)
			{
				case FailedMatchmakingResult.Reasons.AuthError: return "auth_token_request_failed";
				case FailedMatchmakingResult.Reasons.AccountIsBanned: return "account_banned";
				case FailedMatchmakingResult.Reasons.JoinMatchmakingFailed: return "fnmms_connection_failed";
				case FailedMatchmakingResult.Reasons.MatchmakingDisabled: return "matchmaking_disabled";
				case FailedMatchmakingResult.Reasons.NoQosResultsAndUserDidntSelectRegion: return "no_qos_or_region";
				case FailedMatchmakingResult.Reasons.RejectedDueToInvalidShow: return "invalid_show";
				case FailedMatchmakingResult.Reasons.RejectedDueToThrottling: return "throttling";
				case FailedMatchmakingResult.Reasons.FNPartyTimeout: return "fnmms_error_party_connect_timeout";
				case FailedMatchmakingResult.Reasons.FNNoAvailableSession: return "fnmms_error_session_unavailable";
				default: return "unspecified_matchmaking_error";
			}
		}
	}
}
