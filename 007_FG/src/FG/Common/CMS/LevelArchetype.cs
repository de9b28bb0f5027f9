/*
 * Holds one level archetype's CMS data (a name, a tag colour string and tags), each in a
 * Unity-serialized private field behind a property bound to its CMS key.
 */
using System;
using Rennelor.Tools.ParsingUtils;
using UnityEngine;

namespace FG.Common.CMS
{
    [Serializable]
    [CMSGroup("levels_archetype")]
    public class LevelArchetype : CMSDataGroup
    {

        [SerializeField]
        string _name;
        [CMSField("name")]
        public string Name { get => _name; private set { _name = value;} }

        [SerializeField]
        string _tagColour;
        [CMSField("tag_colour")]
        public string TagColour { get => _tagColour; private set { _tagColour = value;} }

        [SerializeField]        
        LevelArchetypeTag[] _tags;
        /// <summary>
        /// Unlike Name and TagColour, which have private setters, Tags can be replaced by any
        /// caller.
        /// </summary>
        [CMSField("tags")]
        public LevelArchetypeTag[] Tags { get=>_tags; set => _tags = value;}

    }

}
