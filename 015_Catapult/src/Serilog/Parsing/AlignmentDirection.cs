namespace Serilog.Parsing
{
    /// <summary>
    /// The direction of text alignment inside a property hole.
    /// </summary>
    public enum AlignmentDirection
    {
        /// <summary>
        /// Text is aligned to the left, with pad characters following values.
        /// </summary>
        Left,

        /// <summary>
        /// Text is aligned to the right, with pad characters prepending values.
        /// </summary>
        Right
    }
}
