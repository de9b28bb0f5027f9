// Stand-in for the SRF library's list helpers: random picks and pops on lists.
using System.Collections.Generic;

namespace SRF
{
    public static class SRFListExtensions
    {
        public static T RandomOrDefault<T>(this IList<T> list) => list.Count == 0 ? default : list[UnityEngine.Random.Range(0, list.Count)];

        public static T Pop<T>(this IList<T> list, int index)
        {
            T item = list[index];
            list.RemoveAt(index);
            return item;
        }

        public static T PopRandom<T>(this IList<T> list) => list.Pop(UnityEngine.Random.Range(0, list.Count));
    }
}
