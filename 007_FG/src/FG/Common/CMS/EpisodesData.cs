/*
 * Sheet of Episode entries keyed by string, with no members beyond Dictionary's.
 */
using System.Collections.Generic;
using Rennelor.Tools.ParsingUtils;

namespace FG.Common.CMS
{
    #region CMS SHEET SCHEMA ---------------------------------------------------

    public class EpisodesData : Dictionary<string, Episode>
    {
    }

    #endregion CMS SHEET SCHEMA ------------------------------------------------
}
