/*
 * Data group for dlc_images whose single field, dlc_item, holds one DlcItem with path, version and
 * base strings.
 */
using Rennelor.Tools.ParsingUtils;

namespace FG.Common.CMS
{
    #region CMS GROUP SCHEMA ---------------------------------------------------

    [CMSGroup("dlc_images", false)]
    public class DlcImagesSchema : CMSDataGroup
    {
        [CMSField("dlc_item")]
        public DlcItem DlcItem { get; private set; }
    }

    #endregion CMS GROUP SCHEMA ------------------------------------------------
}
