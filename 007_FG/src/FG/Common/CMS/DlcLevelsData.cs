/*
 * Sheet of DlcLevelsSchema entries keyed by string, with no members beyond Dictionary's.
 */
using System.Collections.Generic;
using Rennelor.Tools.ParsingUtils;

namespace FG.Common.CMS
{
    #region CMS SHEET SCHEMA ---------------------------------------------------

    public class DlcLevelsData : Dictionary<string, DlcLevelsSchema>
    {
    }

    #endregion CMS SHEET SCHEMA ------------------------------------------------
}
