using System;

namespace FG.Common
{
    /// <summary>
    /// Marks a class whose dependencies are resolved from the named scope (none given: the default
    /// scope).
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class FGResolveAttribute : Attribute
    {
        public string Scope { get; }

        public FGResolveAttribute(string scope = null)
        {
            Scope = scope;
        }
    }
}
