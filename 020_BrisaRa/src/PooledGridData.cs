/// <summary>
/// Pairs an integer index with an arbitrary object payload in one value.
/// </summary>
public struct PooledGridData {
    public int index;
    public object data;

    public PooledGridData(int index, object data) {
        this.index = index;
        this.data = data;
    }
}
