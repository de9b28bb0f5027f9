/*
 * Wraps a newsfeed article page together with three integer positions. Comparisons use only the
 * overall position, so sorting a collection of these ignores the article and per-article page
 * indices.
 */
using System;
using FG.Common.CMS;
using BrisaRa.UI.Core;
using MIVAREX.Utility;
using UnityEngine;

namespace BrisaRa
{
    public class IndexedArticlePage : IComparable, IComparable<IndexedArticlePage>
    {       
        public int TotalIndex
        {
            get;
            private set;
        }

        public int ArticleIndex
        {
            get;
            private set;
        }

        public int ArticlePageIndex
        {
            get;
            private set;
        }

        public NewsfeedArticlePage Page
        {
            get;
            private set;
        }

        public IndexedArticlePage(int totalIndex, int articleIndex, int articlePageIndex, NewsfeedArticlePage page)
        {
            ArticleIndex = articleIndex;
            ArticlePageIndex = articlePageIndex;
            TotalIndex = totalIndex;
            Page = page;
        }

        public int CompareTo(object obj)
        {
            return CompareTo(obj as IndexedArticlePage);
        }

        /// <summary>
        /// A null argument returns 1, so this instance counts as greater than null. The object
        /// overload passes null for anything that isn't an IndexedArticlePage, so comparing against
        /// some other type also yields 1 and does not throw.
        /// </summary>
        public int CompareTo(IndexedArticlePage other)
        {
            if (other == null)
                return 1;

            return TotalIndex.CompareTo(other.TotalIndex);
        }
    }
}
