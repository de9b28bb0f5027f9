/*
 * Plain data holders for a show selector page: a page holds sections, and each section carries an
 * ID, a title, a sort index and its shows; sections sort by Index ascending.
 */
using Events;
using FallGuys.Scheduling.Resolution;
using BrisaRa;
using FG.Common;
using System;
using System.Collections.Generic;
using FG.Common.CMS;

namespace BrisaRa
{
    public class ShowSelectorPage
    {
        public string PageId { get; set; }
        public List<ShowSelectorSection> Sections { get; set; }
    }

    public class ShowSelectorSection : IComparable<ShowSelectorSection>
    {
        public string SectionId { get; set; }
        public string SectionTitle { get; set; }
        public int Index { get; set; }
        public List<ShowData> Shows { get; set; }

        /// <summary>
        /// A null section compares as smaller, so it sorts ahead of every real section; otherwise
        /// the order follows Index alone.
        /// </summary>
        public int CompareTo(ShowSelectorSection other)
        {
            if (other == null)
            {
                return 1;
            }

            return this.Index.CompareTo(other.Index);
        }
    }
}
