// Stand-in for the SRF library's random pick from a list (throws on an empty list, as an index past the end does).
using System.Collections.Generic;

namespace SRF
{
    public static class SRFIListExtensions
    {
        public static T Random<T>(this IList<T> list) => list[UnityEngine.Random.Range(0, list.Count)];
    }
}
