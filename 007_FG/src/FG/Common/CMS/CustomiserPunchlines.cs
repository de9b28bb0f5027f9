/*
 * Serializable item definition for cosmetics_punchlines with no fields of its own. GroupId returns
 * the same string as the CMSGroup attribute, so change them together.
 */
using Rennelor.Tools.ParsingUtils;
using System;

namespace FG.Common.CMS
{
    #region CMS GROUP SCHEMA ---------------------------------------------------

    [Serializable]
    [CMSGroup("cosmetics_punchlines", false)]
    public class CustomiserPunchlines : CMSItemDefinition
    {
        public override string GroupId { get { return "cosmetics_punchlines"; } }

    }

    #endregion CMS GROUP SCHEMA ------------------------------------------------
}
