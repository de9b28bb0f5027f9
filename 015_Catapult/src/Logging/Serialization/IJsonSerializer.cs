namespace Catapult.Logging.Serialization
{
    /// <summary>
    /// A json serializer.
    /// </summary>
    public interface IJsonSerializer
    {
        /// <summary>
        /// Serializes to json.
        /// </summary>
        /// <param name="value">The object to serialize.</param>
        /// <returns>A JSON string.</returns>
        string SerializeObject(object value);
    }
}
