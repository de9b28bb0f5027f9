using System;

namespace Albenia.Framework
{
    public static class NullCheckHelper
    {
        /// <summary>
        /// Throws ArgumentNullException when the argument is null.
        /// </summary>
        public static void ArgumentNullCheck(object argument, string name = "argument")
        {
            if (argument == null)
            {
                throw new ArgumentNullException(name);
            }
        }
    }
}
