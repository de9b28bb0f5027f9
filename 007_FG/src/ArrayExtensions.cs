using Rennelor.Tools.Utils;

/// <summary>
/// Array slicing usable as an extension call.
/// </summary>
public static class ArrayExtensions
{
    public static T[] SubArray<T>(this T[] array, int index, int length) => ArrayUtils.SubArray(array, index, length);
}
