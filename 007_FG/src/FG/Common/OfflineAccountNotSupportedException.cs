/*
 * An exception type that only passes its message to the base Exception.
 */
using System;

namespace FG.Common
{
    public class OfflineAccountNotSupportedException : Exception
    {
        public OfflineAccountNotSupportedException(string message) : base (message)
        {
        }
    }
}
