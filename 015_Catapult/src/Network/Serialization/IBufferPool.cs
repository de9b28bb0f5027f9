namespace Catapult.Network.Serialization
{
    /// <summary>
    /// An array pool abstraction. This is used to reduce the amount of garbage created.
    /// </summary>
    public interface IBufferPool
    {
        /// <summary>
        /// Reserves a buffer.
        /// </summary>
        /// <param name="size">The initial size of the buffer.</param>
        /// <returns>The byte array.</returns>
        byte[] Take(int size);
        
        /// <summary>
        /// Returns a buffer.
        /// </summary>
        /// <param name="buffer">The buffer to return to the pool.</param>
        void Return(byte[] buffer);
    }
}
