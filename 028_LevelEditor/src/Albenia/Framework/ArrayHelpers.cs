namespace Albenia.Framework
{
    using System;
	using System.Collections.Generic;


	public static class ArrayHelpers
	{
        /// <summary>
        /// A simple and inefficient way to append to arrays!
        /// </summary>
        public static void AddToArray<T>(ref T[] arr, T val)
        {
            // A null array becomes a one-element array instead of throwing.
            if (arr != null)
            {
                int oldSize = arr.Length;
                // Each call allocates and copies the whole array, so n appends cost O(n²).
                Array.Resize<T>(ref arr, oldSize + 1);
                arr[oldSize] = val;
            }
            else
            {
                arr = new T[1];
                arr[0] = val;
            }
        }

        public static T[] ConcatenateArrays<T>(T[] x, T[] y)
        {
            // Neither argument may be null; order is kept, x first.
            var z = new T[x.Length + y.Length];
            x.CopyTo(z, 0);
            y.CopyTo(z, x.Length);
            return z;
        }

        public static void RemoveFromArray<T>(ref T[] arr, T val)
        {
            // Only the first match is removed and the order is kept; when there is no match the
            // array is left untouched.
            int indexOf = Array.IndexOf(arr, val);
            if (indexOf >= 0)
            {
                int lastId = arr.Length - 1;
                for (int i = indexOf; i < lastId; i++)
                    arr[i] = arr[i + 1];
                Array.Resize<T>(ref arr, lastId);
            }
        }
        
        public static void RemoveAt<T>(ref T[] arr, int index)
        {
            // Throws on an empty array; index must be within 0 to Length-1.
            T[] array = new T[arr.Length - 1];

            // Example: with length 5 and index 2, elements 0-1 are copied, then 3-4 go to
            // positions 2-3.
            if (index > 0)
                Array.Copy(arr, 0, array, 0, index);

            if (index < arr.Length - 1)
                Array.Copy(arr, index + 1, array, index, arr.Length - index - 1);

            arr = array;
        }
        
        
        /// <summary>
        /// Shortens old arrays, basically "clears" everything after the index, though they should still be garbage collected.
        /// </summary>
        /// <param name="arr"></param>
        /// <param name="index"></param>
        public static void TruncateAt<T>(ref T[] arr, int index)
        {
            // An index at or beyond the length keeps everything and pads with defaults; a negative
            // index throws.
            Array.Resize( ref arr, index );
        }


        /// <summary>
        /// Iterates through the array, checks if each item is valid and copies it to a new array if thats the case.
        /// </summary>
        /// <typeparam name="T">Any type.</typeparam>
        /// <param name="arr">Any array</param>
        /// <param name="validate">Function that validates the item in the array</param>
        public static void RemoveInvalid<T>(ref T[] arr, Func<T, bool> validate)
        {
            // One pass with a buffer of full size, trimmed to the kept count at the end; order is
            // kept.
            T[] temp = new T[arr.Length];
            int index = 0;

            for (int i = 0; i < arr.Length; i++)
                if ( validate.Invoke( arr[i] ) )
                    temp[index++] = arr[i];

            Array.Resize( ref temp, index );
            arr = temp;
        }
	}
}
