/*
 * CMS group "collectable_types"; each type carries one localised name reference, which is null by
 * default.
 */
using Rennelor.Tools.ParsingUtils;
using UnityEngine;

namespace FG.Common.CMS
{
    [CMSGroup("collectable_types", false)]
    public class CollectableTypeCMSSchema : CMSDataGroup 
    {
        [CMSField("name")]
        [CMSReference]
        [CMSDefault(null)]
        public LocalisedString Name { get; private set; }
    }
}
