/*
 * Data group bound to customiser_first_items that declares no fields beyond those CMSDataGroup
 * carries.
 */
using Rennelor.Tools.ParsingUtils;

namespace FG.Common.CMS
{
    #region CMS GROUP SCHEMA ---------------------------------------------------

    [CMSGroup("customiser_first_items", false)]
    public class CustomiserFirstItem : CMSDataGroup
    {

    }

    #endregion CMS GROUP SCHEMA ------------------------------------------------
}
