namespace Catapult.Network.Content
{
    /// <summary>
    /// An enum that represents a content detail type.
    /// </summary>
    public enum DetailType
    {
        /// <summary>
        /// ETag detail.
        /// </summary>
        ETag = 0
    }

    /// <summary>
    /// A store for content recipe details.
    /// </summary>
    public interface IContentDetailsStore
    {
        /// <summary>
        /// Saves a detail.
        /// </summary>
        /// <param name="detail">The detail to save.</param>
        void SaveDetail(ContentDetail detail);

        /// <summary>
        /// Clears all details stored in the store.
        /// </summary>
        void ClearAllDetails();

        /// <summary>
        /// Gets a specific detail by its type.
        /// </summary>
        /// <param name="type">The type of detail to get.</param>
        /// <param name="detail">The output detail.</param>
        /// <returns>True if the detail exists, otherwise false.</returns>
        bool TryGetValue(DetailType type, out ContentDetail detail);
    }
}
