using System;
using System.Collections.Generic;
using System.Globalization;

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

        /// <summary>
        /// Seconds as minutes:seconds.hundredths (75.437 gives 01:15.43); a negative time is shown
        /// by its magnitude with a leading minus. monospace gives the digits fixed widths so a
        /// changing time does not jitter; smallHundredths shows the hundredths at hundredthsScale
        /// percent size.
        /// </summary>
        public static string CreateTimeText(float time, bool monospace = false, bool smallHundredths = false, float hundredthsScale = 70f)
        {
            string preFix = time < 0 ? "-" : "";
            time = UnityEngine.Mathf.Abs(time);
            int minute = UnityEngine.Mathf.FloorToInt(time / 60f);
            int seconds = UnityEngine.Mathf.FloorToInt(time - minute * 60);
            int hundredths = UnityEngine.Mathf.FloorToInt((time - minute * 60 - seconds) * 100.0f);

            string minuteText = string.Format("{0}{1:00}", preFix, minute);
            string secondsText = string.Format("{0:00}", seconds);
            string hundredthsText = string.Format("{0:00}", hundredths);
            string colon = ":";
            string point = ".";
            if (monospace)
            {
                minuteText = "<mspace=33>" + minuteText + "</mspace>";
                secondsText = "<mspace=33>" + secondsText + "</mspace>";
                hundredthsText = "<mspace=23.5>" + hundredthsText + "</mspace>";
                colon = "<mspace=15>:</mspace>";
                point = "<mspace=15>.</mspace>";
            }
            if (smallHundredths)
            {
                hundredthsText = string.Format(CultureInfo.InvariantCulture, "<size={0}%>{1}</size>", hundredthsScale, hundredthsText);
            }
            return minuteText + colon + secondsText + point + hundredthsText;
        }

        // Text from the content service carries its line breaks as "\n" escapes.
        public static string PrepareTextForUI(string text)
        {
            return text?.Replace("\\n", "\n");
        }
    }
}
