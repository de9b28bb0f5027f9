namespace Microsoft.CodeAnalysis
{
    using System;

    /// <summary>
    /// Used by microsoft libraries in assemblies to identify declarations and structures which
    /// are copied from a different library. Adding it causes the code to be compatible with structures
    /// seen in other libraries, allowing us to "restrict" the amount of outside code we pull into
    /// our library. 
    /// </summary>
    /// <remarks>
    /// This structure adapted from https://stackoverflow.com/questions/42012765/how-to-implement-systemruntime-compilerservices-isreadonlyattribute-in-net-4-0
    /// and microsoft's IsReadOnlyAttribute type.
    /// </remarks>
    internal sealed class EmbeddedAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EmbeddedAttribute"/> class. 
        /// </summary>
        public EmbeddedAttribute()
        {
        }
    }
}
