/*
 * Declares the rarities group, with a referenced localised name and an integer level defaulting to
 * -1. The values live in private fields marked SerializeField, so Unity serialization of this
 * Serializable class captures them, while the CMS properties read and write through those same
 * fields.
 */
using Rennelor.Tools.ParsingUtils;
using System;
using UnityEngine;

namespace FG.Common.CMS
{
    [Serializable]
    [CMSGroup("rarities", false)]
    public class CMSRaritySchema : CMSDataGroup
    {
        [SerializeField]
        private LocalisedString _name;

        [SerializeField]
        private int _rarityLevel;

        [CMSField("name")]
        [CMSReference]
        public LocalisedString Name
        {
            get
            {
                return _name;
            }
            private set
            {
                _name = value;
            }
        }

        [CMSField("level")]
        [CMSDefault(-1)]
        public int RarityLevel
        {
            get
            {
                return _rarityLevel;
            }
            private set
            {
                _rarityLevel = value;
            }
        }
    }
}
