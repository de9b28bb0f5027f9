/// <summary>
/// string.Format as an extension call on the format string.
/// </summary>
public static class StringFormatExtensions
{
    public static string Format(this string format, params object[] args) => string.Format(format, args);
}
