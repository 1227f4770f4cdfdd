/*
 * Holds the prefab that SourceResource builds each pooled coin from.
 */
using UnityEngine;

namespace Battleships.Resources
{
    public class SourceGoldRenderSetings : MonoBehaviour
    {
        public GameObject prefabGold;
    }
}
