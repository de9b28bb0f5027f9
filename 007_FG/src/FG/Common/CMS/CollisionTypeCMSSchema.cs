/*
 * CMS group "collision_types" whose entries carry only a description string, which is empty by
 * default.
 */
using Rennelor.Tools.ParsingUtils;

namespace FG.Common.CMS
{
    [CMSGroup("collision_types", false)]
    public class CollisionTypeCMSSchema : CMSDataGroup
    {
        [CMSField("description")]
        [CMSDefault("")]
        public string Description { get; private set; }
    }
}
