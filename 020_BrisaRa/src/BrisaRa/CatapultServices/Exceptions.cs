/*
 * Exception types for the Catapult services layer. Two wrap an inner exception under a message
 * equal to their type name, and two have only the parameterless constructor.
 */
using System;

namespace BrisaRa.CatapultServices
{
    public class GaveUpTryingToReconnectException : Exception
    {
        public GaveUpTryingToReconnectException(Exception error) : base("GaveUpTryingToReconnectException", error)
        {
        }
    }

    public class CmsParsingFailedException : Exception
    {
        public CmsParsingFailedException(Exception exception) : base("CmsParsingFailedException", exception)
        {
        }
    }

    public class FailedToLoadSslCredentialsException : Exception
    {
        
    }

    public class FailedToLoadServicesEnvironmentDetailsException : Exception
    {
        
    }
}
