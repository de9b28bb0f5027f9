/*
 * Exception raised when a matchmaking auth token cannot be obtained; its message is a fixed prefix
 * followed directly by the given text, or only the prefix if the text is null.
 */
using System;

namespace BrisaRa
{
  public class MatchmakingAuthTokenRetrievalFailureException : Exception
  {
    private const string GenericAuthErrorMessage = "There was a problem trying to retrieve the Matchmaking Authentication Token: ";

    public MatchmakingAuthTokenRetrievalFailureException(string ExceptionMessage) : base(GenericAuthErrorMessage + ExceptionMessage) { }
  }
}
