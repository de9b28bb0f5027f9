/*
 * An abstract base for CMS item groups. Each subclass supplies GroupId and inherits the shared
 * name, rarity and icon fields.
 */
using Rennelor.Tools.ParsingUtils;

namespace FG.Common.CMS
{
    public abstract class CMSItemDefinition : CMSDataGroup
    {
        /// <summary>
        /// Joins the group and item ids with a dot. For example, GroupId "x" and Id "y" give "x.y".
        /// </summary>
        public string FullItemId => GroupId + "." + Id;

        public abstract string GroupId { get; }

        [CMSField("name")]
        [CMSReference]
        public LocalisedString Name { get; protected set; }

        [CMSField("rarity")]
        [CMSReference]
        [CMSDefault(null)]
        public CMSRaritySchema ItemRarity { get; protected set; }

        [CMSField("icon")]
        [CMSDefault("")]
        public string IconName { get; protected set; }
    }
}
