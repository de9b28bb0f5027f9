namespace Serilog.Parsing
{
    /// <summary>
    /// Destructuring instruction for a log event property.
    /// </summary>
    public enum Destructuring
    {
        /// <summary>
        /// Destructure using the column string formatting rules. Scalar values
        /// will be handled as strings, and complex objects will call
        /// their ToString() method.
        /// </summary>
        Default,

        /// <summary>
        /// Call the object's ToString() method and store the result as a scalar string.
        /// </summary>
        Stringify,

        /// <summary>
        /// Destructure using the logger's destructuring policies.
        /// Recursively capture the public serializable properties of each
        /// object; for value types and strings, ToString() is called.
        /// This can be customized on a per-type basis via
        /// <see cref="LoggerConfigurationDestructuringExtensions.Destructure"/>.
        /// </summary>
        Destructure
    }
}
