/*
 * Sheet of DlcImagesSchema entries keyed by string, with no members beyond Dictionary's.
 */
using System.Collections.Generic;
using Rennelor.Tools.ParsingUtils;

namespace FG.Common.CMS
{
    #region CMS SHEET SCHEMA ---------------------------------------------------

    public class DlcImagesData : Dictionary<string, DlcImagesSchema>
    {
    }

    #endregion CMS SHEET SCHEMA ------------------------------------------------
}
