namespace Catapult.SaveState
{
    /// <summary>
    /// A store that handles persisting key/value pairs.
    /// </summary>
    public interface ISaveStateStore
    {
        /// <summary>
        /// Sets a value.
        /// If the value for the given key is the same the system will not be invoked.
        /// </summary>
        /// <param name="key">The key for this value.</param>
        /// <param name="value">The value to register.</param>
        /// <param name="save">Specifies whether the data should be persisted to the client.</param>
        void SetValue(string key, string value, bool save);

        /// <summary>
        /// Gets a previously persisted value.
        /// </summary>
        /// <param name="key">The key for the value.</param>
        /// <param name="defaultValue">The default value returned in case the value is not found.</param>
        /// <returns>The retrieved value or the default value.</returns>
        string GetValue(string key, string defaultValue);

        /// <summary>
        /// Clears the persisted value.
        /// </summary>
        /// <param name="key">The key to clear the value from.</param>
        /// <param name="save">Specifies whether the data should be re-persisted to the client.</param>
        void ClearValue(string key, bool save);

        /// <summary>
        /// Persists all values to the client.
        /// </summary>
        void Save();
    }
}
