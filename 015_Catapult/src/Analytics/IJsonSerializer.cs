/*
 * Contract for turning any object into a JSON string.
 */
namespace Catapult.Analytics
{
    public interface IJsonSerializer
    {
        string SerializeObject(object value);
    }
}
