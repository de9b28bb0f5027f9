/*
 * Field-only attribute that stores a name given at construction and exposes it read-only.
 */
using System;

[AttributeUsage(AttributeTargets.Field)]
public class MenuLabelAttribute : Attribute
{
    private string name;

    public MenuLabelAttribute(string name)
    {
        this.name = name;
    }

    public string Name
    {
        get { return name; }
    }
}
