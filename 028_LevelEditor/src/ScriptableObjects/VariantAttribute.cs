namespace ScriptableObjects
{
    using System;

    /// <summary>
    /// Names the kind of placeable variant a class is ("Default", "Size", "Type", ...).
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class VariantAttribute : Attribute
    {
        public string Name { get; }

        public VariantAttribute(string name)
        {
            Name = name;
        }
    }
}
