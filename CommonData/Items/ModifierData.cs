/*
 * Abstract, empty Unity component base for modifier data, such as CriticalDamageEventModifierData.
 */
using RTS;
using UnityEngine;

namespace Common.Data.Items
{
    public abstract class ModifierData : MonoBehaviour, IRtsItem
    {
    }
}
