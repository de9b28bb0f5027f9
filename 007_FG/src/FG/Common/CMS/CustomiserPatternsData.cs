/*
 * Sheet of CustomiserPattern entries keyed by string, adding nothing to Dictionary beyond a
 * distinct type.
 */
using System.Collections.Generic;
using Rennelor.Tools.ParsingUtils;

namespace FG.Common.CMS
{
    #region CMS SHEET SCHEMA ---------------------------------------------------

    public class CustomiserPatternsData : Dictionary<string, CustomiserPattern>
    {
    }

    #endregion CMS SHEET SCHEMA ------------------------------------------------
}
