/*
 * Holds one CMS entry of the "badges" group: a localised name, a use_level_info flag and an
 * integer value. Each public property reads a private [SerializeField] field, so Unity serializes
 * the fields, and the private setters keep writes inside the class.
 */
using System;
using Rennelor.Tools.ParsingUtils;
using UnityEngine;

namespace FG.Common.CMS
{
    [Serializable]
    [CMSGroup("badges")]
    public class CMSBadgeSchema : CMSDataGroup
    {
        [SerializeField]
        LocalisedString _name;

        [SerializeField]
        bool _useLevelInfo;

        [SerializeField]
        int _value;

        [CMSField("name"), CMSDefault(null), CMSReference]
        public LocalisedString Name
        {
            get => _name;
            private set => _name = value;
        }

        [CMSField("use_level_info")]
        public bool UseLevelInfo
        {
            get => _useLevelInfo;
            private set => _useLevelInfo = value;
        }

        [CMSField("value"), CMSDefault]
        public int Value
        {
            get => _value;
            private set => _value = value;
        }
    }
}
