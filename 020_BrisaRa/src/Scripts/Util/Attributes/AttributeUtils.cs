using System;

namespace Scripts.Util.Attributes
{
    public static class AttributeUtils
    {
        /// <summary>
        /// The type's attribute of the given kind, looking at its base types too when inherit is
        /// set; null when it has none.
        /// </summary>
        public static TAttribute GetAttribute<TAttribute>(Type type, bool inherit) where TAttribute : Attribute
        {
            return (TAttribute)Attribute.GetCustomAttribute(type, typeof(TAttribute), inherit);
        }
    }
}
