namespace Rennelor.Pooling {
    /// <summary>
    /// A pool of arrays of one length, as FreeList keys them.
    /// </summary>
    public interface IArrayPool {
    }
}
