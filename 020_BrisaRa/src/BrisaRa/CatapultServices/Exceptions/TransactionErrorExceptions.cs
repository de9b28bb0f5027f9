using System;

#pragma warning disable 1591

namespace BrisaRa.CatapultServices.Exceptions
{
    /// <summary>
    /// Base for store transaction failures that carry a title alongside the message, so a caller
    /// can show both parts of the error.
    /// </summary>
    public abstract class TransactionErrorException : Exception
    {
        public string               Title           { get; }

        /// Title is the title of the exception
        /// Description is the message returned within the exception.
        /// Description is passed to base Exception constructor.
        public TransactionErrorException(string title, string description)
        : base(description)
        {
            Title = title;
        }
    }

    /// <summary>
    /// Exception thrown if a store call is aborted because the associated transaction provider cannot be found.
    /// </summary>
    public class TransactionProviderNotFoundException : StoreException
    {
        public Type TransactionProviderType { get; private set; }

        /// <summary>
        /// The provider type is optional and stays null when the caller does not know which type it
        /// looked for.
        /// </summary>
        public TransactionProviderNotFoundException(string msg, Type transactionProviderType = null)
        : base(msg)
        {
            TransactionProviderType = transactionProviderType;
        }
    }
}
