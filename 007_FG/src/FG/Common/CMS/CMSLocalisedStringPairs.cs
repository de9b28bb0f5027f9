/*
 * Holds one CMS entry that pairs a string id with a localised string, stored in serialized private
 * fields and exposed through properties tagged for CMS field mapping.
 */
using System;
using UnityEngine;
using Rennelor.Tools.ParsingUtils;

namespace FG.Common.CMS
{
    [Serializable]
    public class CMSLocalisedStringPairs: CMSDataCollection
    {
        [SerializeField]
        string _id;

        [SerializeField]
        LocalisedString _value;

        [CMSField("id")]
        [CMSDefault("")]
        public string Id
        {
            get => _id;
            private set { _id = value; }
        }

        /// <summary>
        /// Unlike Id, which defaults to an empty string, Value is marked as a reference under the
        /// key value_field and defaults to null.
        /// </summary>
        [CMSField("value_field")]
        [CMSReference]
        [CMSDefault(null)]
        public LocalisedString Value
        {
            get => _value;
            private set { _value = value; }
        }
    }
}
