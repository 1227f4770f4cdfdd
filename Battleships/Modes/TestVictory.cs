using System.Collections;
using UnityEngine;

namespace Battleships.Modes
{
    public class TestVictory : MonoBehaviour
    {
        public GameObject prefab;
        public int upPos;
        public int pos;
        public string namePlayer;

        VictoryRender render;

        IEnumerator Start()
        {
            yield return new WaitForSeconds(1f);

            // Opens a victory screen with the inspector's position, previous position and player
            // name.
            render = new VictoryRender(prefab);
            render.Show();
            render.Open(true, upPos, namePlayer, pos);
            render.Ok.AddListener(() => render.Close(null));
        }
    }
}
