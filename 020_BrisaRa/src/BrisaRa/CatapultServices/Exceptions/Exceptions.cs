/*
 * Defines a base error type for store failures and a cancellation subtype, which the store
 * service's error handler ignores without showing anything.
 */
using System;

namespace BrisaRa.CatapultServices.Exceptions
{
    public class StoreException : Exception
    {
        public StoreException() : base() { }
        public StoreException(string msg) : base(msg) { }
    }

    public class TransactionCancelledException : StoreException
    {
        public TransactionCancelledException(string msg) : base(msg) { }
    }
}
