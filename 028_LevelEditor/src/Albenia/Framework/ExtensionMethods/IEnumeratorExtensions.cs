using System.Collections.Generic;

namespace Albenia.Framework.ExtensionMethods
{
    public static class IEnumeratorExtensions
    {
        /// <summary>
        /// True when there is no enumerator or it yields nothing. Advances the enumerator by one.
        /// </summary>
        public static bool IsNullOrEmpty<T>(this IEnumerator<T> enumerator)
        {
            return enumerator == null || !enumerator.MoveNext();
        }
    }
}
