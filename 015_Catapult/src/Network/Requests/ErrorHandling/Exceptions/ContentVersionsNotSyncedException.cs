/*
 * Bare exception with no message or data; only its type carries meaning.
 */
using System;

namespace Catapult.Network.Requests.ErrorHandling.Exceptions
{
    public class ContentVersionsNotSyncedException : Exception
    {
    }
}
