/*
 * Attribute carrying a float min and max for a field; as a PropertyAttribute, a property drawer
 * can read them.
 */
using UnityEngine;

namespace RTS
{
    public class RangeFloatAttribute : PropertyAttribute
    {
        public readonly float min;
        public readonly float max;

        public RangeFloatAttribute(float min, float max)
        {
            this.min = min;
            this.max = max;
        }
    }
}
