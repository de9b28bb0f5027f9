/*
 * Describes a request's endpoint and whether it needs authentication; both properties are marked
 * JsonIgnore.
 */
using Newtonsoft.Json;

namespace Catapult.Network.Http
{
    public interface IHttpRequest
    {
        [JsonIgnore]
        string Endpoint { get; }
        
        [JsonIgnore]
        HttpRequiresAuth RequiresAuth { get;  }
    }
}
