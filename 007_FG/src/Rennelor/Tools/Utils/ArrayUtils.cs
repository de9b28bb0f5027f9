using System;
using System.Collections.Generic;

namespace Rennelor.Tools.Utils
{
    public static class ArrayUtils
    {
        /// <summary>
        /// The first element matching <paramref name="match"/>, or default when none (or no array).
        /// </summary>
        public static T Find<T>(T[] array, Predicate<T> match)
        {
            return array == null ? default : Array.Find(array, match);
        }

        public static T[] SubArray<T>(T[] array, int index, int length)
        {
            T[] result = new T[length];
            Array.Copy(array, index, result, 0, length);
            return result;
        }
    }

    public static class ListUtils
    {
        /// <summary>
        /// A new list of the items matching <paramref name="match"/>; null when there is no source.
        /// </summary>
        public static List<T> ExtractAll<T>(IEnumerable<T> source, Predicate<T> match)
        {
            if (source == null)
            {
                return null;
            }

            List<T> result = new List<T>();
            foreach (T item in source)
            {
                if (match(item))
                {
                    result.Add(item);
                }
            }

            return result;
        }
    }

    public static class UIUtils
    {
        public static float ConvertSecondsToMinutes(float seconds)
        {
            return seconds / 60f;
        }

        public static float ConvertMinutesToSeconds(float minutes)
        {
            return minutes * 60f;
        }

        // Text from the content service carries its line breaks as "\n" escapes.
        public static string PrepareTextForUI(string text)
        {
            return text?.Replace("\\n", "\n");
        }
    }
}
