using Catapult.Network.Http.ErrorHandling.Exceptions;

namespace Catapult.Network.Http.ErrorHandling.Steps
{
    /// <summary>
    /// Step that can replace an HTTP error with another exception.
    /// </summary>
    public interface IHttpErrorHandlingStep
    {
        /// <summary>
        /// Order among steps.
        /// </summary>
        short Priority { get; }

        bool                    CheckToOverride         ( HttpErrorResponseException error  );
        /// <summary>
        /// Called only after CheckToOverride returned true.
        /// </summary>
        System.Exception        CreateOverrideException (                                   ); // We are using System.Exception here because we cannot use the return type TException
    }
}
