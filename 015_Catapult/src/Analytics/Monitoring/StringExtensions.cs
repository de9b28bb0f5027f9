/*
 * Helpers for the JSON pretty printer: repeating a string and checking backslash escaping.
 */
using System.Text;

namespace Catapult.Analytics.Monitoring
{
    internal static class StringExtensions
    {
        public static string Repeat(this string str, int count)
        {
            // Repeat("    ", 2) yields eight spaces, and a count of 0 yields an empty string.
            return new StringBuilder().Insert(0, str, count).ToString();
        }

        public static bool IsEscaped(this string str, int index)
        {
            // Counts consecutive backslashes just before index: one escapes, two cancel out, three
            // escape again. Index 0 is never escaped.
            var escaped = false;
            while (index > 0 && str[--index] == '\\')
            {
                escaped = !escaped;
            }
            return escaped;
        }

        public static bool IsEscaped(this StringBuilder str, int index)
        {
            return str.ToString().IsEscaped(index);
        }
    }
}
