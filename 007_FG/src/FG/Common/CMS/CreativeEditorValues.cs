/*
 * CMS group "cm_editor_values" holding a required flag, true by default, and a typed value
 * configuration. Unity serializes the private fields, and the properties with private setters
 * expose them.
 */
using System;
using Rennelor.Tools.ParsingUtils;
using UnityEngine;

namespace FG.Common.CMS
{
    [Serializable]
    [CMSGroup("cm_editor_values", false)]
    public class CreativeEditorValues : CMSDataGroup
    {
        [SerializeField] private bool _isRequired;
        [SerializeField] private CreativeEditorValuesTypeSwitch _creativeEditorValueType;
        
        [CMSField(Keys.IsRequired)]
        [CMSDefault(true)]
        public bool IsRequired
        {
            get => _isRequired;
            private set => _isRequired = value;
        }

        [CMSField(Keys.Config)]
        [CMSDefault(null)]
        public CreativeEditorValuesTypeSwitch CreativeEditorValuesType
        {
            get => _creativeEditorValueType;
            private set => _creativeEditorValueType = value;
        }
        
        /// <summary>
        /// Keeps the CMS key strings as constants so that attribute arguments, which must be
        /// compile-time constants, and other code share one spelling.
        /// </summary>
        public struct Keys
        {
            public const string IsRequired = "is_required";
            public const string Config = "config";
            public const string Theme = "theme";
            public const string Soundtrack = "soundtrack";
        }
    }
}
