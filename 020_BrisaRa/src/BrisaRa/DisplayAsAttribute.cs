/*
 * Attribute that holds a display name given at construction and exposes it through DisplayName.
 */
using System;

namespace BrisaRa
{
    public class DisplayAsAttribute : Attribute
    {
        public DisplayAsAttribute(string displayName)
        {
            DisplayName = displayName;
        }

        public string DisplayName { get; private set; }
    }
}
