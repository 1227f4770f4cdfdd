/*
 * Extends EntityDataRts with a public prefab field.
 */
using Helpers;
using UnityEngine;

namespace RTS
{
    public class UISettings : EntityDataRts
    {
        public new GameObject prefab;

      
    }
}
