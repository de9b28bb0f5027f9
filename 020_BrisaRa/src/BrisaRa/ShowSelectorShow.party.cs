using System;
using FG.Common.CMS;

namespace BrisaRa
{
    public partial class ShowSelectorShow
    {
        /// <summary>A scheduled show without its own image.</summary>
        public ShowSelectorShow(Show CMSShow, DateTime opensAt, DateTime closesAt) : this(CMSShow, opensAt, closesAt, null)
        {
        }
    }
}
