/*
 * Bare exception with no message or data; callers distinguish it by its type.
 */
using System;

namespace Catapult.Network.Requests.ErrorHandling.Exceptions
{
    public class ServiceUnavailableException : Exception
    {
    }
}
