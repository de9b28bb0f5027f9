/*
 * Hides an HTTP backend behind an untyped request object from CreateRequest, which is passed back
 * to the header, body and IEnumerator send methods.
 */
using System.Collections;

namespace Catapult.Network.Http
{
    public interface IHttpWrapper
    {
        
        object CreateRequest( string uri, string httpMethod );
        void ConfigureHeaders( object requestObject , IHttpHeaderProvider headerProvider , bool requestHasBody );
        void ConfigureBody( object requestObject , byte[] bodyBytes );
        IEnumerator SendRequestRoutine( object requestObject, HttpRawResponse refResponse );
        
    }
}
