/*
 * Describes a tag as a CMS collection with a referenced localised name, a colour string and an
 * icon string; LevelArchetypesData keys LevelArchetype entries by string.
 */
using Rennelor.Tools.ParsingUtils;
using System.Collections.Generic;

namespace FG.Common.CMS
{
    public class LevelArchetypesData : Dictionary<string, LevelArchetype> { }

    public class LevelArchetypeTag : CMSDataCollection
    {
        [CMSField("name_id"),CMSReference, CMSDefault(null)]
        public LocalisedString Name { get; private set; }

        [CMSField("tag_colour")]
        public string Colour { get; private set; }

        [CMSField("icon"), CMSDefault("")]
        public string Icon { get; private set; }
    }
}
