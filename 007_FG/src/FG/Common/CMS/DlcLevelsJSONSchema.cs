using Rennelor.Tools.ParsingUtils;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FG.Common.CMS
{
    #region CMS GROUP SCHEMA ---------------------------------------------------

    [Serializable]
    [CMSGroup("dlc_levels_json", true)]
    public class DlcLevelsJSONSchema : CMSDataGroup
    {
        /// <summary>
        /// Backing field is serialized so Unity keeps the value; the property stays read-only
        /// outside the class.
        /// </summary>
        [SerializeField]
        private DlcJLevelSON _dlcLevelJSON;

        [CMSField("dlc_level")]
        public DlcJLevelSON DlcLevel
        {
            get { return _dlcLevelJSON; }
            private set { _dlcLevelJSON = value; }
        }

        /// <summary>
        /// Shallow copy of the template: reference fields such as DlcLevel are shared with it, not
        /// duplicated. The copy replaces any entry already under the same id.
        /// </summary>
        public static DlcLevelsJSONSchema CreateInstanceForUGC(LevelInfoDto levelInfoDto, DlcLevelsJSONSchema template)
        {
            var item = (DlcLevelsJSONSchema)template.MemberwiseClone();
            item.Id = UGCTemplateManager.GetIDFromLevelInfo(levelInfoDto);
            CMSLoader.Instance.CMSData.DlcLevelsJSON[item.Id] = item;
            return item;
        }

        public void RemoveUGCInstance()
        {
            CMSLoader.Instance.CMSData.DlcLevelsJSON.Remove(this.Id);
        }

        /// <summary>
        /// True while the id is non-empty and registered in the sheet, as loaded entries and those
        /// from CreateInstanceForUGC are; false again once RemoveUGCInstance has taken it out.
        /// </summary>
        public bool IsValid()

        {
            return !string.IsNullOrEmpty(this.Id) && CMSLoader.Instance.CMSData.DlcLevelsJSON.ContainsKey(this.Id);
        }
    }

    #endregion CMS GROUP SCHEMA ------------------------------------------------
}
