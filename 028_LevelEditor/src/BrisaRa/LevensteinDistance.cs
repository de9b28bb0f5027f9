/*
 * Computes the edit distance between two strings, where each insertion, deletion or substitution
 * costs 1. The work uses a static table that is reused between calls and reallocated only when a
 * larger one is needed.
 */
using System;
using UnityEngine;

namespace BrisaRa
{
    public static class LevensteinDistance
    {
        private static int[,] d;

        public static int Calculate(string x, string y)
        {
            // A null or empty side makes the distance the other string's length, e.g. ("", "abc")
            // gives 3.
            if (String.IsNullOrEmpty(x))
            {
                if (String.IsNullOrEmpty(y))
                {
                    return 0;
                }
                else
                {
                    return y.Length;
                }
            }
            else if (String.IsNullOrEmpty(y))
            {
                return x.Length;
            }

            PopulateDistances(x.Length + 1, y.Length + 1);

            for (int i = 0; i < x.Length; ++i)
            {
                for (int j = 0; j < y.Length; ++j)
                {
                    int cost = x[i] == y[j] ? 0 : 1;
                    var cost1 = d[i, j + 1] + 1;
                    var cost2 = d[i + 1, j] + 1;
                    var cost3 = d[i, j] + cost;

                    // Takes the cheapest of deletion, insertion and match or substitution, e.g.
                    // "cat" against "cut" gives 1.
                    d[i + 1, j + 1] = Mathf.Min(Mathf.Min(cost1, cost2), cost3);
                }
            }

            return d[x.Length, y.Length];
        }

        private static readonly int initialSize = 1024;

        /// <summary>
        /// The sizes arrive already as length+1 and get one more slot each. Only row 0 and column 0
        /// are reset; Calculate overwrites each inner cell before reading it.
        /// </summary>
        private static void PopulateDistances(int x, int y)
        {
            if (d == null ||
                d.GetLength(0) < x + 1 ||
                d.GetLength(1) < y + 1)
            {
                d = new int[x + 1, y + 1];
            }

            for (int i = 0; i <= x; ++i)
            {
                d[i, 0] = i;
            }

            for (int j = 0; j <= y; ++j)
            {
                d[0, j] = j;
            }
        }
    }
}
