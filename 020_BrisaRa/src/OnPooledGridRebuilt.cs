using Events;

/// <summary>
/// Raised when a pooled grid layout has rebound its cells to new data, so listeners can refresh
/// what they drew on the cells.
/// </summary>
public struct OnPooledGridRebuilt : IEvent
{
}
