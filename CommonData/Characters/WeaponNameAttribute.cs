/*
 * Empty Unity PropertyAttribute that marks fields as weapon names.
 */
using UnityEngine;

namespace Common.Data.Characters
{
    public class WeaponNameAttribute : PropertyAttribute
    {
    }
}
