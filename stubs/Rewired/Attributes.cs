// Stand-in for the input library's attributes: the action a generated constant names, and an int field that holds
// an action id from a constants class.
using System;
using UnityEngine;

namespace Rewired.Dev
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class ActionIdFieldInfoAttribute : Attribute
    {
        public string categoryName;
        public string friendlyName;
    }
}

namespace Rewired
{
    public sealed class ActionIdPropertyAttribute : PropertyAttribute
    {
        public ActionIdPropertyAttribute(Type type) { this.type = type; }
        public Type type { get; }
    }
}
