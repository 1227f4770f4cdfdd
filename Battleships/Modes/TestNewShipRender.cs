/*
 * Test harness that waits one second and then opens a NewShipRender for the inspector's kindShip.
 * Pressing Ok closes it, and the close callback calls Close once more without a callback.
 */
using System.Collections;
using UnityEngine;

namespace Battleships.Modes
{
    public class TestNewShipRender : MonoBehaviour
    {
        public GameObject prefab;
        public string kindShip;

        NewShipRender render;

        IEnumerator Start()
        {
            yield return new WaitForSeconds(1f);

            render = new NewShipRender(prefab);
            render.Show();
            render.Open(kindShip);
            render.Ok.AddListener(() =>
            {
                render.Close(() => 
                {
                    render.Close(null);
                });
            });
        }
    }
}
