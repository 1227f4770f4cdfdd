/*
 * Defines a marker attribute with no members, usable once per field.
 */
using System;
using UnityEngine;


namespace RTS
{
    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public class RtsPropertyAttribute : Attribute
    {
    }
}
