/*
 * Delegate receiving a ResponseHandlerObject.
 */
namespace FG.Common.UGCNetworking
{
    public delegate void ResponseHandler(ResponseHandlerObject value);
}
