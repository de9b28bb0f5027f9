/*
 * Data group bound to discovery_queries with the CMSGroup flag set to true and no fields of its
 * own.
 */
using Rennelor.Tools.ParsingUtils;

namespace FG.Common.CMS
{
    #region CMS GROUP SCHEMA ---------------------------------------------------

    [CMSGroup("discovery_queries", true)]
    public class DiscoveryQueries : CMSDataGroup
    {

    }

    #endregion CMS GROUP SCHEMA ------------------------------------------------
}
