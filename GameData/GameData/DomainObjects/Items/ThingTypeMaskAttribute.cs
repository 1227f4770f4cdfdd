/*
 * Empty Unity PropertyAttribute that serves only as a marker on serialized fields. It carries no
 * data.
 */
using UnityEngine;

namespace GameData.DomainObjects.Items
{
    public class ThingTypeMaskAttribute : PropertyAttribute
    {
    }
}
