/*
 * Serializable item definition for costumes_faceplates with no fields of its own. GroupId returns
 * the same string as the CMSGroup attribute, so change the two together.
 */
using Rennelor.Tools.ParsingUtils;
using System;

namespace FG.Common.CMS
{
    #region CMS GROUP SCHEMA ---------------------------------------------------

    [Serializable]
    [CMSGroup("costumes_faceplates", false)]
    public class CustomiserFaceplates : CMSItemDefinition
    {
        public override string GroupId { get { return "costumes_faceplates"; } }

    }

    #endregion CMS GROUP SCHEMA ------------------------------------------------
}
