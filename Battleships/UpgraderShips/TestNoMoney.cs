/*
 * Test harness that builds the no-money dialog from a prefab on start and opens it with ads, 600
 * gold and no click handler.
 */
using UISystem;
using UnityEngine;

namespace Battleships.UpgraderShips
{
    public class TestNoMoney : MonoBehaviour
    {
        public GameObject prefab;
        NoMoneyScreen screen;
        void Start()
        {
            screen = new NoMoneyScreen(Form.Create(prefab, "Canvas").GetComponent<NoMoneyScreenSettings>());

            screen.Open(true, 600, null);
        }
    }
}
