/*
 * Defines an empty marker attribute for tagging classes and structs.
 */
using System;

namespace LorroRo.Common.Debug.Protocol.Client
{
    /// <summary>
    /// Inherited = false, so subclasses of a tagged class stay untagged.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, Inherited = false)]
    public class DebugMessageAttribute : Attribute 
    {
    }
}
