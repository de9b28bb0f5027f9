/*
 * Builds an asterisk mask with one '*' per UTF-16 char of the input; null yields an empty string.
 */
namespace FG.Common
{
    public static class SanitiserUtils
    {
        public static string CreateSanitisedString(string rawValue)
        {
            if (rawValue == null)
                return string.Empty;
            
            return new string('*', rawValue.Length);
        }
    }
}
