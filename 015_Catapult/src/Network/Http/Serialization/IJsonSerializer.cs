/*
 * Converts values of any type to and from JSON strings.
 */
namespace Catapult.Network.Http.Serialization
{
    public interface IJsonSerializer
    {
        string Serialize<T>( T obj );
        T Deserialize<T>( string json );
    }
}
