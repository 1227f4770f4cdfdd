/*
 * Unity property attribute that stores an enum type, set once in the constructor and exposed
 * read-only.
 */
using UnityEngine;

public class EnumMaskAttribute : PropertyAttribute
{
    private System.Type enumType;
    public System.Type EnumType
    {
        get { return enumType; }
    }
    public EnumMaskAttribute(System.Type enumType)
    {
        this.enumType = enumType;
    }
}
