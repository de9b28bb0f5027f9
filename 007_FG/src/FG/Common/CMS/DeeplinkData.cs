/*
 * Sheet of DeeplinkSchema entries keyed by string, with no members beyond Dictionary's.
 */
using System.Collections.Generic;
using Rennelor.Tools.ParsingUtils;

namespace FG.Common.CMS
{
    #region CMS SHEET SCHEMA ---------------------------------------------------

    public class DeeplinkData : Dictionary<string, DeeplinkSchema>
    {
    }

    #endregion CMS SHEET SCHEMA ------------------------------------------------
}
