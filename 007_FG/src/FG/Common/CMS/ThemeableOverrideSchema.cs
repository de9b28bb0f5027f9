/*
 * Holds a single description string for a CMS data group, stored in a Unity-serialized private
 * field and exposed through a property.
 */
using System;
using Rennelor.Tools.ParsingUtils;
using UnityEngine;
using Object = UnityEngine.Object;

namespace FG.Common.CMS
{
    [Serializable]
    [CMSGroup("themeable_override", false)]
    public class ThemeableOverrideSchema : CMSDataGroup
    {
        /// <summary>
        /// Unity serializes this field rather than the property. The private setter keeps code
        /// outside this class from changing it.
        /// </summary>
        [SerializeField]
        private string _description;

        [CMSDefault("")]
        [CMSField("description")]
        public string Description {
            get => _description;
            private set => _description = value;
        }
    }
}
