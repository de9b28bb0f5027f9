/*
 * Serializable data group for dlc_levels; each entry holds an integer version and a share code in
 * Unity-serialized backing fields. CreateInstanceForUGC shallow-copies a template, gives it an Id
 * derived from the level info, sets the version and share code from that info, and stores it in
 * the loaded DlcLevels sheet. RemoveUGCInstance takes it out again by the same Id.
 * CreatePlaceholderData builds an entry that is never added to the sheet.
 */
using Rennelor.Tools.ParsingUtils;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FG.Common.CMS
{
    #region CMS GROUP SCHEMA ---------------------------------------------------
    [Serializable]
    [CMSGroup("dlc_levels", true)]
    public class DlcLevelsSchema : CMSDataGroup
    {
        /// <summary>
        /// SerializeField keeps the private backing fields in Unity serialization, while the CMS
        /// attributes sit on the properties that wrap them.
        /// </summary>
        [SerializeField]
        private int _version;
        [SerializeField]
        private string _sharecode;

        [CMSField("version"), CMSDefault(null)]
        public int Version
        {
            get { return _version; }
            private set { _version = value; }
        }

        [CMSField("sharecode"), CMSDefault(null)]
        public string ShareCode
        {
            get { return _sharecode; }
            private set { _sharecode = value; }
        }

        /// <summary>
        /// MemberwiseClone is shallow, so any reference fields stay shared with the template.
        /// Storing through the indexer replaces an entry already under the same Id rather than
        /// throwing.
        /// </summary>
        public static DlcLevelsSchema CreateInstanceForUGC(LevelInfoDto levelInfoDto, DlcLevelsSchema template)
        {
            var item = (DlcLevelsSchema)template.MemberwiseClone();
            item.Id = UGCTemplateManager.GetIDFromLevelInfo(levelInfoDto);
            item.Version = levelInfoDto.Version;
            item.ShareCode = levelInfoDto.ShareCode;
            CMSLoader.Instance.CMSData.DlcLevels[item.Id] = item;
            return item;
        }

        /// <summary>
        /// The result is not added to the sheet, and its empty share code makes IsValid return
        /// false.
        /// </summary>
        public static DlcLevelsSchema CreatePlaceholderData()
        {
            return new DlcLevelsSchema()
            {
                _version = 0,
                _sharecode = "",
                Id = "<placeholder>"
            };
        }

        /// <summary>
        /// Dictionary.Remove returns false when the Id is absent, so a repeated call leaves the
        /// sheet unchanged.
        /// </summary>
        public void RemoveUGCInstance()
        {
            CMSLoader.Instance.CMSData.DlcLevels.Remove(this.Id);
        }

        /// <summary>
        /// Needs both a non-empty Id and a non-empty share code. Unlike
        /// DlcLevelsJSONSchema.IsValid, it never checks the sheet, so an entry still counts as
        /// valid after RemoveUGCInstance.
        /// </summary>
        public bool IsValid()
        {
            return !string.IsNullOrEmpty(this.Id) && !string.IsNullOrEmpty(this.ShareCode);
        }
    }

    #endregion CMS GROUP SCHEMA ------------------------------------------------
}
