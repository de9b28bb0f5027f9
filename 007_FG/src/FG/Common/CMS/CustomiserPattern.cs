/*
 * Serializable item definition for costumes_patterns with no extra fields. GroupId must stay equal
 * to the CMSGroup attribute's string.
 */
using Rennelor.Tools.ParsingUtils;
using System;

namespace FG.Common.CMS
{
    #region CMS GROUP SCHEMA ---------------------------------------------------

    [Serializable]
    [CMSGroup("costumes_patterns", false)]
    public class CustomiserPattern : CMSItemDefinition
    {
        public override string GroupId { get { return "costumes_patterns"; } }

    }

    #endregion CMS GROUP SCHEMA ------------------------------------------------
}
