using System;

namespace Rennelor.Tools.ParsingUtils {
    /// <summary>
    /// Allowed only on fields and properties; other targets are compile errors.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class CMSField : Attribute {
        public CMSField(string name) {
            Name = name;
        }

        /// <summary>
        /// Fixed by the constructor; read-only afterwards.
        /// </summary>
        public string Name { get; }
    }
}
