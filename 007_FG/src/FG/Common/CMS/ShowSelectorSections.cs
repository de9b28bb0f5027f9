/*
 * Declares the CMS data for show selector sections: a string-keyed map of section groups, each
 * with a localised title, a sorting index and one section container. A container is either a CMS
 * shows list with scheduled gates or a discovery section with a query, a priority and a duplicates
 * flag. ShowTypeSwitch pairs a show kind with a squad size. It keeps both in Unity-serialized
 * private backing fields, so the values the CMS parser sets through the private setters are also
 * kept by Unity serialization.
 */
using Rennelor.Tools.ParsingUtils;

namespace FG.Common.CMS
{
    [System.Serializable]
    public class ShowTypeSwitch : CMSDataCollection
    {    
        public enum ShowType
        {
            Individual,
            Squad,
            // The show kinds the matchmaking show pick sorts selected shows by.
            FallGuysShow,
            MTPlusOnlyShow
        }

        [UnityEngine.SerializeField] private ShowType _type;
        [CMSField("showtype_switch")]
        public ShowType Type
        {
            get => _type;
            
            private set => _type = value;
        }

        [UnityEngine.SerializeField] private uint _squadSize;
        [CMSField("squad_size"), CMSDefault]
        public uint SquadSize
        {
            get => _squadSize;
            
            private set => _squadSize = value;
        }      
    }

    public class ShowSelectorSectionData : System.Collections.Generic.Dictionary<string, ShowSelectorSection>
    {
    }

    [CMSGroup("show_selector_sections")]
    public class ShowSelectorSection : CMSDataGroup
    {
        [CMSField("section_title"), CMSReference, CMSDefault("")]
        public LocalisedString Title { get; private set; }

        /// <summary>
        /// CMSDefault(999) gives a section whose entry omits sorting_index the value 999.
        /// </summary>
        [CMSField("sorting_index"), CMSDefault(999)]
        public int SortingIndex { get; private set; }

        [CMSField("section")]
        public SectionContainer Section { get; private set; }
    }

    public class SectionContainer : CMSDataCollection
    {
        public enum SectionType
        {
            cms_shows,
            discovery
        }

        [CMSField("type")]
        public SectionType Type { get; private set; }

        /// <summary>
        /// Gates and DiscoveryQuery both default to null, so code reading a section must null-check
        /// whichever one it uses.
        /// </summary>
        [CMSField("gates"), CMSDefault(null)]
        public GateContainer[] Gates { get; private set; }

        [CMSField("discovery_query"), CMSReference, CMSDefault(null)]
        public DiscoveryQueries DiscoveryQuery { get; private set; }
        
        [CMSField("discovery_section_priority"), CMSDefault(0)]
        public int DiscoverySectionPriority { get; private set; }

        [CMSField("discovery_duplicated_allowed"), CMSDefault(false)]
        public bool DiscoveryDuplicatedAllowed { get; private set; }
        
        /// <summary>
        /// SectionType declares only these two members, so for any declared value exactly one of
        /// the two flags is true.
        /// </summary>
        public bool IsCMSShowsSection => Type == SectionType.cms_shows;
        public bool IsDiscoverySection => Type == SectionType.discovery;
    }

    public class GateContainer : CMSDataCollection
    {
        [CMSField("gate"), CMSReference]
        public ScheduleContent ScheduledGate { get; private set; }
    }
}
