/*
 * Exception used when a sanitised reply splits into a different number of strings than were
 * batched; the message reports the received and expected counts and the change flag.
 */
using System;

namespace FG.Common
{
    public class BatchCountMismatchException : Exception
    {
        public BatchCountMismatchException(int numReceived, int numExpected, bool? hasChanged)
            : base($"Received an unexpected number of sanitised names vs the number of keys! {numReceived}/{numExpected}, hasChanged: {hasChanged}")
        {
        }
    }   
}
