/*
 * Extension methods that discard their argument and return the constant "...", for strings and
 * each integer width. Each is marked Obsolete, so any remaining call compiles with a warning, and
 * AggressiveInlining asks the JIT to inline the one-line body.
 */
using System.Runtime.CompilerServices;
using System;

public static class StringUtils
{
    /// <summary>
    /// The only text any method here returns, whatever the input.
    /// </summary>
    private const string ReplaceString = "...";
    
    /// <summary>
    /// The string is never read, so a null receiver also gets "...".
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [Obsolete("These functions have been removed and now just return '...', " +
              "anything that was using them should not be logged really (player names/ids)")]
    public static string Obfuscate(this string value) => ReplaceString;
    
    // Integer extensions
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [Obsolete("These functions have been removed and now just return '...', " +
              "anything that was using them should not be logged really (player names/ids)")]
    public static string ToObfuscatedString(this short value) => ReplaceString;
    
    /// <summary>
    /// The ushort is never formatted; callers get the same constant as for short.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [Obsolete("These functions have been removed and now just return '...', " +
              "anything that was using them should not be logged really (player names/ids)")]
    public static string ToObfuscatedString(this ushort value) => ReplaceString;

    /// <summary>
    /// Negative and positive ints alike return the constant.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [Obsolete("These functions have been removed and now just return '...', " +
              "anything that was using them should not be logged really (player names/ids)")]
    public static string ToObfuscatedString(this int value) => ReplaceString;

    /// <summary>
    /// Same constant for uint.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [Obsolete("These functions have been removed and now just return '...', " +
              "anything that was using them should not be logged really (player names/ids)")]
    public static string ToObfuscatedString(this uint value) => ReplaceString;

    /// <summary>
    /// Same constant for long, with no digits of the value formatted.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [Obsolete("These functions have been removed and now just return '...', " +
              "anything that was using them should not be logged really (player names/ids)")]
    public static string ToObfuscatedString(this long value) => ReplaceString;
    
    /// <summary>
    /// Same constant for ulong, completing the set of integer widths.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [Obsolete("These functions have been removed and now just return '...', " +
              "anything that was using them should not be logged really (player names/ids)")]
    public static string ToObfuscatedString(this ulong value) => ReplaceString;
}
