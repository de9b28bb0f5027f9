/*
 * Describes a failed matchmaking attempt through a reason code, an optional exception and an error
 * text. The properties can only be set by the constructors. A default instance has Reason equal to
 * the first enum member, JoinMatchmakingFailed, and null Error and FNMMSErrorCode.
 */
using System;

namespace BrisaRa
{
  public struct FailedMatchmakingResult
  {
    public enum Reasons
    {
      JoinMatchmakingFailed,
      MatchmakingDisabled,
      AccountIsBanned,
      RejectedDueToThrottling,
      Disconnected,
      CancelledByUser,
      CancelledByServer,
      NoQosResultsAndUserDidntSelectRegion,
      RejectedDueToInvalidShow,
      AuthError,
      FNAuthError,
      FNPartyTimeout,
      FNGenericError,
      FNNoAvailableSession,
      MSGenericNonRetryError,
      Unknown
    }

    /// <summary>
    /// Use this when there is no exception; Error stays null and FNMMSErrorCode is the empty
    /// string.
    /// </summary>
    public FailedMatchmakingResult(Reasons reason)
    {
      Reason = reason;
      Error = null;
      FNMMSErrorCode = string.Empty;
    }

    public FailedMatchmakingResult(Reasons reason, Exception error)
    {
      Reason = reason;
      Error = error;
      FNMMSErrorCode = string.Empty;
    }


    /// <summary>
    /// The third argument is stored as FNMMSErrorCode; when a matchmaker error message arrives, the
    /// caller passes that message's reason text here.
    /// </summary>
    public FailedMatchmakingResult(Reasons reason, Exception error, string MatchmakerErrorCode)
    {
      Reason = reason;
      Error = error;
      FNMMSErrorCode = MatchmakerErrorCode;
    }

    public Reasons Reason { get; private set; }
    public Exception Error { get; private set; }
    public string FNMMSErrorCode { get; private set; }
  }

}
