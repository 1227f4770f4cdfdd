/*
 * Test harness: Start initializes DOTween and builds a ProgressUnlockItemRender from a prefab and
 * a root name. OnGUI buttons then open it with fixed item pairs and numbers, or close it.
 */
using DG.Tweening;
using UnityEngine;

namespace Battleships.User.ItemUnlock
{
    public class TestItemUnlock : MonoBehaviour
    {
        public GameObject prefabProgressUnlockItem;
        public GameObject prefabRecieveItem;
        public string rootName;

        ProgressUnlockItemRender renderProgressUnlockItem;

        void Start()
        {
            DOTween.Init();
            renderProgressUnlockItem = new ProgressUnlockItemRender(prefabProgressUnlockItem, rootName);
        }

        ProgressUnlockItemRender.ItemData CreateItem(string idItem, string nameItem, int unlockScore)
        {
            return new ProgressUnlockItemRender.ItemData() { idItem = idItem, nameItem = nameItem, unlockScore = unlockScore };
        }

        void OnGUI()
        {
            if (GUILayout.Button("Varian 1"))
            {
                // Variants 1 to 3 keep the same item pair and the first number 100 while the other
                // two numbers rise (201/250, 250/300, 300/450); variant 4 moves to the next pair,
                // with the previous second item now first.
                renderProgressUnlockItem.Open(CreateItem("Building2", "Блокпост", 200), CreateItem("cannon1", "Пушка", 400), 100, 201, 250, null);
            }

            if (GUILayout.Button("Varian 2"))
            {
                renderProgressUnlockItem.Open(CreateItem("Building2", "Блокпост", 200), CreateItem("cannon1", "Пушка", 400), 100, 250, 300, null);
            }

            if (GUILayout.Button("Varian 3"))
            {
                renderProgressUnlockItem.Open(CreateItem("Building2", "Блокпост", 200), CreateItem("cannon1", "Пушка", 400), 100, 300, 450, null);
            }

            if (GUILayout.Button("Varian 4"))
            {
                renderProgressUnlockItem.Open(CreateItem("cannon1", "Пушка", 400), CreateItem("cannon2", "Пушка2", 800), 100, 450, 500, null);
            }

            if (GUILayout.Button("Close"))
            {
                renderProgressUnlockItem.Close(null);
            }
        }
    }
}
