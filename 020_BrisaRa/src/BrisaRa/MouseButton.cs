namespace BrisaRa
{
    /// <summary>The mouse button indices Input.GetMouseButton takes.</summary>
    public enum MouseButton
    {
        Left = 0,
    }
}
